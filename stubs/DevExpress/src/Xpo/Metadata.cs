// Stand-in for DevExpress XPO: class and member metadata read from the persistent classes by reflection.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using DevExpress.Xpo.Metadata.Helpers;

namespace DevExpress.Xpo.Metadata.Helpers {
    public interface IXPDictionaryProvider {
        XPDictionary Dictionary { get; }
    }
}

namespace DevExpress.Xpo.DB {
    internal static class XpoDbNamespaceAnchor { }
}

namespace DevExpress.Xpo.Metadata {
    public class XPDictionary {
        readonly Dictionary<Type, XPClassInfo> classes = new Dictionary<Type, XPClassInfo>();
        readonly HashSet<Assembly> scanned = new HashSet<Assembly>();

        public ICollection<XPClassInfo> Classes { get { return classes.Values.ToList(); } }

        internal XPClassInfo GetClassInfo(Type classType) {
            if (classType == null || !typeof(XPBaseObject).IsAssignableFrom(classType)) return null;
            XPClassInfo info;
            if (!classes.TryGetValue(classType, out info)) {
                XPClassInfo baseInfo = classType == typeof(XPBaseObject) ? null : GetClassInfo(classType.BaseType);
                if (classes.TryGetValue(classType, out info)) return info;
                info = new XPClassInfo(this, classType, baseInfo);
                classes.Add(classType, info);
                CollectClassInfos(classType.Assembly);
            }
            return info;
        }

        internal void CollectClassInfos(params Assembly[] assemblies) {
            foreach (Assembly assembly in assemblies) {
                if (!scanned.Add(assembly)) continue;
                Type[] types;
                try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types) {
                    if (t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && typeof(XPBaseObject).IsAssignableFrom(t)) GetClassInfo(t);
                }
            }
        }

        internal IEnumerable<XPClassInfo> ConcreteClasses(XPClassInfo info) {
            return classes.Values.Where(c => !c.IsAbstract && info.ClassType.IsAssignableFrom(c.ClassType)).ToList();
        }
    }

    public class XPClassInfo {
        readonly XPDictionary dictionary;
        List<XPMemberInfo> members;
        readonly Dictionary<string, XPMemberInfo> extraMembers = new Dictionary<string, XPMemberInfo>();

        internal XPClassInfo(XPDictionary dictionary, Type classType, XPClassInfo baseClass) {
            this.dictionary = dictionary;
            ClassType = classType;
            BaseClass = baseClass;
            PersistentAttribute pa = (PersistentAttribute)Attribute.GetCustomAttribute(classType, typeof(PersistentAttribute), false);
            TableName = pa != null && !string.IsNullOrEmpty(pa.MapTo) ? pa.MapTo : classType.Name;
        }

        internal XPDictionary Dictionary { get { return dictionary; } }
        public Type ClassType { get; private set; }
        internal string FullName { get { return ClassType.FullName; } }
        internal string TableName { get; private set; }
        internal XPClassInfo BaseClass { get; private set; }
        public bool IsAbstract { get { return ClassType.IsAbstract; } }

        public IList<XPMemberInfo> Members {
            get {
                if (members == null) members = BuildMembers();
                return members;
            }
        }

        internal IEnumerable<XPMemberInfo> PersistentMembers { get { return Members.Where(m => m.IsPersistent); } }
        internal IEnumerable<XPMemberInfo> CollectionMembers { get { return Members.Where(m => m.IsCollection); } }

        List<XPMemberInfo> BuildMembers() {
            List<XPMemberInfo> list = BaseClass != null ? new List<XPMemberInfo>(BaseClass.Members) : new List<XPMemberInfo>();
            if (ClassType == typeof(XPBaseObject)) return list;
            foreach (PropertyInfo p in ClassType.GetProperties(DeclaredFlags).OrderBy(p => p.MetadataToken)) {
                if (p.GetIndexParameters().Length > 0 || p.GetGetMethod(true) == null) continue;
                bool isPublic = p.GetGetMethod() != null;
                if (!isPublic && !p.IsDefined(typeof(PersistentAttribute), false)) continue;
                list.RemoveAll(m => m.Name == p.Name);
                list.Add(new XPMemberInfo(this, p));
            }
            foreach (FieldInfo f in ClassType.GetFields(DeclaredFlags).OrderBy(f => f.MetadataToken)) {
                // Only non-public fields marked Persistent become members in this stub; XPO maps
                // public fields as well.
                if (!f.IsPublic && f.IsDefined(typeof(PersistentAttribute), false)) list.Add(new XPMemberInfo(this, f));
            }
            return list;
        }

        internal XPMemberInfo FindMember(string memberName) {
            if (string.IsNullOrEmpty(memberName)) return null;
            XPMemberInfo m = Members.FirstOrDefault(x => x.Name == memberName);
            if (m != null) return m;
            lock (extraMembers) {
                if (extraMembers.TryGetValue(memberName, out m)) return m;
                MemberInfo mi = FindDeclaredMember(ClassType, memberName);
                if (mi is PropertyInfo) m = new XPMemberInfo(this, (PropertyInfo)mi, false);
                else if (mi != null) m = new XPMemberInfo(this, (FieldInfo)mi, false);
                if (m != null) extraMembers[memberName] = m;
            }
            return m;
        }

        const BindingFlags DeclaredFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // The property (not an indexer) or field of that name, of any visibility, on the type or its nearest base declaring it.
        internal static MemberInfo FindDeclaredMember(Type type, string name) {
            for (Type t = type; t != null; t = t.BaseType) {
                PropertyInfo p = t.GetProperty(name, DeclaredFlags);
                if (p != null && p.GetIndexParameters().Length == 0) return p;
                FieldInfo f = t.GetField(name, DeclaredFlags);
                if (f != null) return f;
            }
            return null;
        }

        /// <summary>
        /// Only a member named Oid is taken as the key here, whereas XPO uses the member marked
        /// with KeyAttribute; a class without such a member gets no table in EnsureClass.
        /// </summary>
        internal XPMemberInfo KeyProperty { get { return Members.FirstOrDefault(m => m.Name == "Oid"); } }

        public XPMemberInfo DefaultMember {
            get {
                DefaultPropertyAttribute a = (DefaultPropertyAttribute)Attribute.GetCustomAttribute(ClassType, typeof(DefaultPropertyAttribute), true);
                if (a == null || string.IsNullOrEmpty(a.Name)) return null;
                return FindMember(a.Name);
            }
        }

        public object FindAttributeInfo(string attributeTypeName) {
            return Attribute.GetCustomAttributes(ClassType, true)
                .FirstOrDefault(a => a.GetType().Name == attributeTypeName || a.GetType().Name == attributeTypeName + "Attribute");
        }

        public object CreateNewObject(Session session) {
            return Activator.CreateInstance(ClassType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { session }, null);
        }

        public override string ToString() { return FullName; }
    }

    public class XPMemberInfo {
        readonly PropertyInfo property;
        readonly FieldInfo field;
        readonly bool listed;
        XPMemberInfo associated;
        bool associatedResolved;

        internal XPMemberInfo(XPClassInfo owner, PropertyInfo property, bool listed = true) {
            Owner = owner;
            this.property = property;
            this.listed = listed;
            MemberType = property.PropertyType;
            IsPublic = property.GetGetMethod() != null;
            IsReadOnly = property.GetSetMethod() == null;
            Init(property);
        }

        internal XPMemberInfo(XPClassInfo owner, FieldInfo field, bool listed = true) {
            Owner = owner;
            this.field = field;
            this.listed = listed;
            MemberType = field.FieldType;
            IsPublic = field.IsPublic;
            IsReadOnly = false;
            Init(field);
        }

        void Init(MemberInfo mi) {
            PersistentAttribute pa = (PersistentAttribute)Attribute.GetCustomAttribute(mi, typeof(PersistentAttribute), true);
            MappingField = pa != null && !string.IsNullOrEmpty(pa.MapTo) ? pa.MapTo : Name;
            AssociationAttribute aa = (AssociationAttribute)Attribute.GetCustomAttribute(mi, typeof(AssociationAttribute), true);
            AssociationName = aa != null ? aa.Name : null;
            IsCollection = typeof(XPBaseCollection).IsAssignableFrom(MemberType);
            IsAggregated = mi.IsDefined(typeof(AggregatedAttribute), true);
            SizeAttribute sa = (SizeAttribute)Attribute.GetCustomAttribute(mi, typeof(SizeAttribute), true);
            Size = sa != null ? sa.Size : 100;
            if (IsCollection) {
                if (MemberType.IsGenericType) CollectionElementType = MemberType.GetGenericArguments()[0];
                else if (aa != null) CollectionElementType = aa.ElementType;
            }
            // A property with no setter of any visibility is never stored here, even when marked
            // Persistent, while XPO stores a read-only property that carries that attribute.
            bool writable = field != null || property.GetSetMethod(true) != null;
            IsPersistent = listed && !IsCollection && writable && IsStorable(MemberType)
                && !mi.IsDefined(typeof(PersistentAliasAttribute), true)
                && (IsPublic || pa != null);
        }

        static bool IsStorable(Type t) {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(DateTime) || t == typeof(Guid)
                || t == typeof(decimal) || t == typeof(TimeSpan) || t == typeof(byte[]) || typeof(XPBaseObject).IsAssignableFrom(t);
        }

        public string Name { get { return property != null ? property.Name : field.Name; } }
        public Type MemberType { get; private set; }
        internal XPClassInfo Owner { get; private set; }
        public bool IsPublic { get; private set; }
        internal bool IsPersistent { get; private set; }
        public bool IsReadOnly { get; private set; }
        public bool IsCollection { get; private set; }
        internal bool IsAggregated { get; private set; }
        internal bool IsAssociation { get { return AssociationName != null; } }
        public Type CollectionElementType { get; private set; }
        internal int Size { get; private set; }
        internal string MappingField { get; private set; }
        internal string AssociationName { get; private set; }

        internal bool IsManyToMany { get { return IsCollection && AssociatedMember != null && AssociatedMember.IsCollection; } }

        public XPClassInfo ReferenceType {
            get { return IsCollection ? null : Owner.Dictionary.GetClassInfo(Nullable.GetUnderlyingType(MemberType) ?? MemberType); }
        }

        internal XPMemberInfo AssociatedMember {
            get {
                if (!associatedResolved) {
                    associatedResolved = true;
                    if (IsAssociation) {
                        Type other = IsCollection ? CollectionElementType : MemberType;
                        XPClassInfo ci = Owner.Dictionary.GetClassInfo(other);
                        if (ci != null) associated = ci.Members.FirstOrDefault(m => m.AssociationName == AssociationName && m != this);
                    }
                }
                return associated;
            }
        }

        public object GetValue(object theObject) {
            return property != null ? property.GetValue(theObject, null) : field.GetValue(theObject);
        }

        public void SetValue(object theObject, object theValue) {
            if (property != null) property.SetValue(theObject, theValue, null);
            else field.SetValue(theObject, theValue);
        }

        public Attribute FindAttributeInfo(Type attributeType) {
            return Attribute.GetCustomAttribute((MemberInfo)property ?? field, attributeType, true);
        }

        public override string ToString() { return Name; }
    }
}
