// Stand-in for SemWeb: RDF terms (URI entities and plain literals) and statements.
using System;

namespace SemWeb {
    public abstract class Resource {
        internal Resource() {
        }
    }

    public class Entity : Resource {
        internal readonly string Uri;
        internal Entity(string uri) {
            if(!System.Uri.IsWellFormedUriString(uri, UriKind.Absolute)) {
                throw new ArgumentException("An entity needs an absolute URI: " + uri);
            }
            Uri = uri;
        }
        public static implicit operator Entity(string uri) {
            return new Entity(uri);
        }
        public override string ToString() {
            return Uri;
        }
    }

    public class Literal : Resource {
        internal readonly string Value;
        internal Literal(string value) {
            if(value == null) {
                throw new ArgumentNullException("value");
            }
            Value = value;
        }
        public static explicit operator Literal(string value) {
            return new Literal(value);
        }
        public override string ToString() {
            return Value;
        }
    }

    public struct Statement {
        internal readonly Entity Subject;
        internal readonly Entity Predicate;
        internal readonly Resource Object;
        public Statement(Entity subject, Entity predicate, Resource @object) {
            if(subject == null || predicate == null || @object == null) {
                throw new ArgumentNullException(subject == null ? "subject" : predicate == null ? "predicate" : "object");
            }
            Subject = subject;
            Predicate = predicate;
            Object = @object;
        }
    }
}

namespace SemWeb.Util {
    internal static class SemWebUtilNamespaceAnchor {
    }
}
