// Stand-in for DevExpress.Persistent.Base: UI and model attributes, the tree-node interface and the tracer.
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace DevExpress.Persistent.Base {
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class DefaultClassOptionsAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class NavigationItemAttribute : Attribute {
        public NavigationItemAttribute(string groupName) { GroupName = groupName; }
        public string GroupName { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = true)]
    public sealed class CustomAttribute : Attribute {
        public CustomAttribute(string name, string value) { Name = name; Value = value; }
        public string Name { get; private set; }
        public string Value { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ImmediatePostDataAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DataSourcePropertyAttribute : Attribute {
        public DataSourcePropertyAttribute(string dataSourceProperty) { DataSourceProperty = dataSourceProperty; }
        public string DataSourceProperty { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class VisibleInReportsAttribute : Attribute { }

    /// <summary>
    /// Only Never is defined in this stub, while the DevExpress enum also has Always, InDetailView
    /// and InListView.
    /// </summary>
    public enum ExpandObjectMembers { Never }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ExpandObjectMembersAttribute : Attribute {
        /// <summary>
        /// The mode is dropped here, so the attribute carries no setting, unlike DevExpress, which
        /// keeps it as ExpandingMode.
        /// </summary>
        public ExpandObjectMembersAttribute(ExpandObjectMembers expandingMode) { }
    }
}

namespace DevExpress.Persistent.Base.General {
    public interface ITreeNode {
        string Name { get; }
        ITreeNode Parent { get; }
        IBindingList Children { get; }
    }
}

namespace DevExpress.Persistent.Base.Tracing {
    public static class Tracer {
        static readonly object sync = new object();
        internal static string LogFileName { get { return Path.Combine(Environment.CurrentDirectory, "Tracer.log"); } }

        public static void LogText(string text) { Write("Text", text); }
        public static void LogWarning(string text) { Write("Warning", text); }

        static void Write(string kind, string text) {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + " " + kind + ": " + text + Environment.NewLine;
            lock (sync) {
                try { File.AppendAllText(LogFileName, line); } catch (IOException) { } catch (UnauthorizedAccessException) { }
            }
        }
    }
}
