// Stand-in for DevExpress XAF: builds the application model from the business classes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using DevExpress.Persistent.Base;
using DevExpress.Xpo.Metadata;

namespace DevExpress.ExpressApp {
    // Application > Views > ListView (Columns > Column) and DetailView (Items > Item) per class;
    // NavigationItems > Group > Item (ViewID) from NavigationItem / DefaultClassOptions.
    internal static class ModelBuilder {
        internal static Dictionary Build(XPDictionary dictionary) {
            DictionaryNode root = new DictionaryNode("Application");
            DictionaryNode views = root.AddChildNode("Views");
            DictionaryNode navigation = root.AddChildNode("NavigationItems");
            HashSet<string> names = new HashSet<string>();
            foreach (XPClassInfo classInfo in dictionary.Classes.Where(c => !c.IsAbstract).OrderBy(c => c.FullName)) {
                Type type = classInfo.ClassType;
                string name = names.Add(type.Name) ? type.Name : type.FullName.Replace('.', '_');
                string caption = GetCustomValue(type.GetCustomAttributes(typeof(CustomAttribute), true), "Caption") ?? SplitName(type.Name);
                List<XPMemberInfo> members = classInfo.Members.Where(m => IsVisible(classInfo, m)).ToList();

                DictionaryNode listView = AddView(views, "ListView", name + "_ListView", type, caption);
                DictionaryNode columns = listView.AddChildNode("Columns");
                foreach (XPMemberInfo member in members.Where(m => !m.IsCollection)) {
                    DictionaryNode column = AddItem(columns, "Column", member);
                    column.SetAttribute("Index", (columns.ChildNodeCount - 1).ToString());
                }
                DictionaryNode detailView = AddView(views, "DetailView", name + "_DetailView", type, caption);
                DictionaryNode items = detailView.AddChildNode("Items");
                foreach (XPMemberInfo member in members) {
                    DictionaryNode item = AddItem(items, "Item", member);
                    string editorType = GetCustomValue(new[] { member.FindAttributeInfo(typeof(CustomAttribute)) }, "PropertyEditorType");
                    if (editorType != null) item.SetAttribute("PropertyEditorType", editorType);
                }

                string group = GetNavigationGroup(type);
                if (group != null) {
                    DictionaryNode groupNode = navigation.GetChildNode("Group", "ID", group);
                    groupNode.SetAttribute("Caption", group);
                    DictionaryNode navigationItem = groupNode.AddChildNode("Item");
                    navigationItem.SetAttribute("ID", name + "_ListView");
                    navigationItem.SetAttribute("ViewID", name + "_ListView");
                    navigationItem.SetAttribute("Caption", caption);
                }
            }
            return new Dictionary(root);
        }
        internal static string SplitName(string name) {
            return Regex.Replace(name, "(?<=[a-z0-9])(?=[A-Z])", " ");
        }
        private static DictionaryNode AddView(DictionaryNode views, string kind, string id, Type type, string caption) {
            DictionaryNode view = views.AddChildNode(kind);
            view.SetAttribute("ID", id);
            view.SetAttribute("ClassName", type.FullName);
            view.SetAttribute("Caption", caption);
            return view;
        }
        private static DictionaryNode AddItem(DictionaryNode parent, string kind, XPMemberInfo member) {
            DictionaryNode item = parent.AddChildNode(kind);
            item.SetAttribute("ID", member.Name);
            item.SetAttribute("PropertyName", member.Name);
            item.SetAttribute("Caption", SplitName(member.Name));
            return item;
        }
        private static bool IsVisible(XPClassInfo classInfo, XPMemberInfo member) {
            if (!member.IsPublic || member == classInfo.KeyProperty) return false;
            BrowsableAttribute browsable = member.FindAttributeInfo(typeof(BrowsableAttribute)) as BrowsableAttribute;
            return browsable == null || browsable.Browsable;
        }
        private static string GetNavigationGroup(Type type) {
            object[] navigation = type.GetCustomAttributes(typeof(NavigationItemAttribute), true);
            if (navigation.Length > 0) return ((NavigationItemAttribute)navigation[0]).GroupName;
            return type.GetCustomAttributes(typeof(DefaultClassOptionsAttribute), true).Length > 0 ? "Default" : null;
        }
        private static string GetCustomValue(IEnumerable<object> attributes, string name) {
            foreach (object attribute in attributes) {
                CustomAttribute custom = attribute as CustomAttribute;
                if (custom != null && custom.Name == name) return custom.Value;
            }
            return null;
        }
    }
}
