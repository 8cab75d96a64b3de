// Stand-in for DevExpress.Persistent.Validation: required-field rules and their checking per context.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Xpo;

namespace DevExpress.Persistent.Validation {
    /// <summary>
    /// Only Save is defined in this stub, while the DevExpress enum also has Delete, so no rule
    /// here can target deletion.
    /// </summary>
    public enum DefaultContexts { Save }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true, Inherited = true)]
    public sealed class RuleRequiredFieldAttribute : Attribute {
        public RuleRequiredFieldAttribute(string id, DefaultContexts targetContexts) { Id = id; TargetContexts = targetContexts; }
        public string Id { get; private set; }
        public DefaultContexts TargetContexts { get; private set; }
    }

    internal class ValidationException : Exception {
        public ValidationException(string message) : base(message) { }
    }

    internal static class RuleValidator {
        public static IList<string> BrokenRules(object obj, DefaultContexts ctx) {
            List<string> result = new List<string>();
            XPBaseObject xo = obj as XPBaseObject;
            if (obj == null || (xo != null && xo.IsDeleted)) return result;
            foreach (PropertyInfo p in obj.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)) {
                if (p.GetIndexParameters().Length > 0) continue;
                foreach (RuleRequiredFieldAttribute rule in p.GetCustomAttributes(typeof(RuleRequiredFieldAttribute), true)) {
                    if (rule.TargetContexts == ctx && IsEmpty(p.GetValue(obj, null))) {
                        result.Add("\"" + p.Name + "\" must not be empty (" + obj.GetType().Name + ", rule \"" + rule.Id + "\").");
                    }
                }
            }
            return result;
        }

        public static void Validate(IEnumerable objects, DefaultContexts ctx) {
            List<string> broken = objects.Cast<object>().SelectMany(o => BrokenRules(o, ctx)).ToList();
            if (broken.Count > 0) throw new ValidationException("Data validation error: " + string.Join(" ", broken));
        }

        static bool IsEmpty(object value) {
            if (value == null) return true;
            string s = value as string;
            if (s != null) return s.Trim().Length == 0;
            if (value is DateTime) return (DateTime)value == DateTime.MinValue;
            if (value is Guid) return (Guid)value == Guid.Empty;
            XPBaseObject o = value as XPBaseObject;
            return o != null && o.IsDeleted;
        }
    }
}
