// Stand-in for DevExpress.ExpressApp.Win.Editors: how values read in grids, drop-downs and read-only editors.
using System;
using System.Collections;
using System.Globalization;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace DevExpress.ExpressApp.Win.Editors {
    internal static class DisplayText {
        // A persistent object reads as its default property (else its Name, else class and key); dates without time as dates;
        // enum values with spaces for underscores.
        public static string Of(object value) {
            if (value == null) return string.Empty;
            XPBaseObject persistent = value as XPBaseObject;
            if (persistent != null) {
                XPMemberInfo member = persistent.ClassInfo.DefaultMember;
                object shown = member == null ? null : member.GetValue(persistent);
                if (shown != null && !(shown is XPBaseObject && shown == value)) return Of(shown);
                XPMemberInfo name = member == null ? persistent.ClassInfo.FindMember("Name") : null;
                string text = name == null ? null : name.GetValue(persistent) as string;
                if (!string.IsNullOrEmpty(text)) return text;
                return string.Format("{0} ({1})", ModelCaption(value.GetType()), persistent.Session.GetKeyValue(persistent));
            }
            if (value is DateTime) {
                DateTime date = (DateTime)value;
                if (date == DateTime.MinValue) return string.Empty;
                return date.TimeOfDay == TimeSpan.Zero ? date.ToShortDateString() : date.ToString("g", CultureInfo.CurrentCulture);
            }
            if (value is bool) return (bool)value ? "Yes" : "No";
            if (value is Enum) return value.ToString().Replace('_', ' ');
            if (value is byte[]) return string.Format("({0} bytes)", ((byte[])value).Length);
            if (value is ICollection) return string.Format("({0} items)", ((ICollection)value).Count);
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        public static string ModelCaption(Type type) {
            return ModelBuilder.SplitName(type.Name);
        }

        // Members a grid shows as columns: not lists (a collection cannot sit in a cell).
        public static bool IsCellValue(Type type) {
            return type == typeof(string) || type == typeof(byte[]) || !typeof(IEnumerable).IsAssignableFrom(type);
        }
    }
}
