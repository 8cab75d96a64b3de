// Stand-in for DevExpress XPO: the mapping attributes read by the metadata layer.
using System;

namespace DevExpress.Xpo {
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class AssociationAttribute : Attribute {
        public AssociationAttribute(string name) { Name = name; }
        public AssociationAttribute(string name, Type elementType) { Name = name; ElementType = elementType; }
        public string Name { get; private set; }
        public Type ElementType { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class AggregatedAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class PersistentAttribute : Attribute {
        public PersistentAttribute() { }
        public PersistentAttribute(string mapTo) { MapTo = mapTo; }
        public string MapTo { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class PersistentAliasAttribute : Attribute {
        /// <summary>
        /// The expression is discarded here, unlike XPO, whose attribute keeps it in
        /// AliasExpression.
        /// </summary>
        public PersistentAliasAttribute(string aliasExpression) { }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class SizeAttribute : Attribute {
        public SizeAttribute(int size) { Size = size; }
        public int Size { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class MemberDesignTimeVisibilityAttribute : Attribute {
        /// <summary>
        /// isVisible is discarded in this stub, unlike XPO, whose attribute exposes it as
        /// IsVisible.
        /// </summary>
        public MemberDesignTimeVisibilityAttribute(bool isVisible) { }
    }
}
