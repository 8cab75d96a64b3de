// Stand-in for DevExpress XAF: the application model (a tree of named nodes with string attributes), its XML reader and schema.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Xml;

namespace DevExpress.ExpressApp {
    public class DictionaryAttribute {
        internal DictionaryAttribute(string name, string value) {
            Name = name;
            Value = value ?? string.Empty;
        }
        public string Name { get; private set; }
        internal string Value { get; set; }
        public void CopyTo(DictionaryAttribute target) {
            target.Value = Value;
        }
    }

    public class DictionaryNode {
        private readonly List<DictionaryNode> childNodes = new List<DictionaryNode>();
        private readonly List<DictionaryAttribute> attributes = new List<DictionaryAttribute>();

        internal DictionaryNode(string name) {
            Name = name;
        }
        public string Name { get; private set; }
        public DictionaryNode Parent { get; private set; }
        public int ChildNodeCount { get { return childNodes.Count; } }
        public ReadOnlyCollection<DictionaryNode> ChildNodes { get { return childNodes.AsReadOnly(); } }
        public ReadOnlyCollection<DictionaryAttribute> Attributes { get { return attributes.AsReadOnly(); } }

        public DictionaryNode FindChildNode(string name) {
            return childNodes.Find(n => n.Name == name);
        }
        public DictionaryNode FindChildNode(string name, string attributeName, string attributeValue) {
            return childNodes.Find(n => n.Name == name && n.GetAttributeValue(attributeName) == (attributeValue ?? string.Empty));
        }
        public DictionaryNode GetChildNode(string name) {
            return FindChildNode(name) ?? AddChildNode(name);
        }
        public DictionaryNode GetChildNode(string name, string attributeName, string attributeValue) {
            DictionaryNode node = FindChildNode(name, attributeName, attributeValue);
            if (node == null) {
                node = AddChildNode(name);
                node.SetAttribute(attributeName, attributeValue);
            }
            return node;
        }
        public DictionaryNode AddChildNode(string name) {
            return AddChildNode(new DictionaryNode(name));
        }
        // Adding a node that already has a parent moves it.
        public DictionaryNode AddChildNode(DictionaryNode node) {
            if (node.Parent != null) node.Parent.RemoveChildNode(node);
            node.Parent = this;
            childNodes.Add(node);
            return node;
        }
        public void RemoveChildNode(DictionaryNode node) {
            if (childNodes.Remove(node)) node.Parent = null;
        }
        public DictionaryAttribute FindAttribute(string name) {
            return attributes.Find(a => a.Name == name);
        }
        public DictionaryAttribute AddAttribute(string name) {
            DictionaryAttribute attribute = FindAttribute(name);
            if (attribute == null) {
                attribute = new DictionaryAttribute(name, null);
                attributes.Add(attribute);
            }
            return attribute;
        }
        public DictionaryAttribute AddAttribute(string name, string value) {
            DictionaryAttribute attribute = AddAttribute(name);
            attribute.Value = value ?? string.Empty;
            return attribute;
        }
        public string GetAttributeValue(string name) {
            DictionaryAttribute attribute = FindAttribute(name);
            return attribute == null ? string.Empty : attribute.Value;
        }
        // The Caption attribute, else the given text.
        internal string GetCaption(string fallback) {
            string caption = GetAttributeValue("Caption");
            return caption.Length > 0 ? caption : fallback;
        }
        public bool GetAttributeBoolValue(string name) {
            bool result;
            return bool.TryParse(GetAttributeValue(name), out result) && result;
        }
        public void SetAttribute(string name, string value) {
            AddAttribute(name, value);
        }
        public void SetAttribute(string name, bool value) {
            AddAttribute(name, value ? "True" : "False");
        }
        internal void RemoveAttribute(string name) {
            attributes.RemoveAll(a => a.Name == name);
        }
        internal DictionaryNode Clone() {
            DictionaryNode copy = new DictionaryNode(Name);
            foreach (DictionaryAttribute attribute in attributes) copy.AddAttribute(attribute.Name, attribute.Value);
            foreach (DictionaryNode child in childNodes) copy.AddChildNode(child.Clone());
            return copy;
        }
    }

    public class Dictionary {
        internal Dictionary(DictionaryNode rootNode) {
            RootNode = rootNode;
        }
        public DictionaryNode RootNode { get; private set; }

        // Merges a differences tree into this model: attributes overwrite, child nodes are matched by
        // name and key attribute (the schema's, "ID" by default), unmatched ones are added.
        internal void CombineWith(Dictionary diffs, Schema schema) {
            Merge(RootNode, diffs.RootNode, schema);
        }
        private static void Merge(DictionaryNode target, DictionaryNode diff, Schema schema) {
            foreach (DictionaryAttribute attribute in diff.Attributes) {
                attribute.CopyTo(target.AddAttribute(attribute.Name));
            }
            foreach (DictionaryNode child in new List<DictionaryNode>(diff.ChildNodes)) {
                string key = schema == null ? "ID" : schema.GetKeyAttribute(child.Name);
                string keyValue = child.GetAttributeValue(key);
                DictionaryNode match = keyValue.Length > 0 ? target.FindChildNode(child.Name, key, keyValue) : target.FindChildNode(child.Name);
                if (match == null) {
                    target.AddChildNode(child.Clone());
                } else {
                    Merge(match, child, schema);
                }
            }
        }
    }

    public class Schema {
        public Schema(DictionaryNode rootNode) {
            RootNode = rootNode;
        }
        internal DictionaryNode RootNode { get; private set; }

        // The schema is a tree of Element nodes; an element may name the attribute that keys its
        // repeated nodes (KeyAttribute), otherwise "ID".
        internal string GetKeyAttribute(string elementName) {
            DictionaryNode element = RootNode == null ? null : FindElement(RootNode, elementName);
            string key = element == null ? string.Empty : element.GetAttributeValue("KeyAttribute");
            return key.Length > 0 ? key : "ID";
        }
        internal void Merge(Schema other) {
            if (other == null || other.RootNode == null) return;
            if (RootNode == null) RootNode = new DictionaryNode("Element");
            new Dictionary(RootNode).CombineWith(new Dictionary(other.RootNode), null);
        }
        private static DictionaryNode FindElement(DictionaryNode node, string name) {
            if (node.Name == "Element" && node.GetAttributeValue("Name") == name) return node;
            foreach (DictionaryNode child in node.ChildNodes) {
                DictionaryNode found = FindElement(child, name);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class DictionaryXmlReader {
        public DictionaryXmlReader() { }

        // Finds the resource by its exact name or as the last part of a namespaced name; null when absent.
        public DictionaryNode ReadFromResource(Assembly assembly, string resourceName) {
            string name = Array.Find(assembly.GetManifestResourceNames(), n => n == resourceName)
                ?? Array.Find(assembly.GetManifestResourceNames(), n => n.EndsWith("." + resourceName, StringComparison.Ordinal));
            if (name == null) return null;
            using (Stream stream = assembly.GetManifestResourceStream(name)) {
                return Read(XmlReader.Create(stream));
            }
        }
        internal DictionaryNode ReadFromFile(string path) {
            using (XmlReader reader = XmlReader.Create(path)) {
                return Read(reader);
            }
        }
        private static DictionaryNode Read(XmlReader reader) {
            XmlDocument document = new XmlDocument();
            document.Load(reader);
            return document.DocumentElement == null ? null : ToNode(document.DocumentElement);
        }
        private static DictionaryNode ToNode(XmlElement element) {
            DictionaryNode node = new DictionaryNode(element.Name);
            foreach (XmlAttribute attribute in element.Attributes) node.AddAttribute(attribute.Name, attribute.Value);
            foreach (XmlNode child in element.ChildNodes) {
                XmlElement childElement = child as XmlElement;
                if (childElement != null) node.AddChildNode(ToNode(childElement));
            }
            return node;
        }
    }
}
