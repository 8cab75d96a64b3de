// Stand-in for DevExpress XPO: sessions and units of work (identity map, loading, association upkeep, commit).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo {
    public class Session {
        static Session defaultSession;
        IDataLayer dataLayer;
        readonly Dictionary<object, XPBaseObject> identity = new Dictionary<object, XPBaseObject>();
        readonly List<XPBaseObject> newObjects = new List<XPBaseObject>();
        readonly HashSet<XPBaseObject> newSet = new HashSet<XPBaseObject>();
        readonly Dictionary<XPBaseObject, object[]> snapshots = new Dictionary<XPBaseObject, object[]>();
        readonly List<XPBaseObject> explicitSaves = new List<XPBaseObject>();
        readonly List<XPBaseObject> pendingDeletes = new List<XPBaseObject>();
        readonly List<WeakReference> collections = new List<WeakReference>();
        bool loadingNext;

        public Session() : this(null) { }
        public Session(IDataLayer layer) { dataLayer = layer; }

        public static Session DefaultSession {
            get { return defaultSession ?? (defaultSession = new Session()); }
        }

        public IDataLayer DataLayer {
            // With no layer of its own and no default one, the session creates an in-memory SQLite
            // layer, which also becomes the default; XPO would connect with
            // XpoDefault.ConnectionString instead.
            get { return dataLayer ?? (dataLayer = XpoDefault.DataLayer ?? XpoDefault.GetDataLayer("Data Source=:memory:", null)); }
        }

        public XPDictionary Dictionary { get { return DataLayer.Dictionary; } }
        internal SqliteDataLayer Layer { get { return (SqliteDataLayer)DataLayer; } }
        internal virtual bool IsUnitOfWork { get { return false; } }

        public XPClassInfo GetClassInfo(Type classType) { return Dictionary.GetClassInfo(classType); }
        internal XPClassInfo GetClassInfo(object theObject) { return theObject == null ? null : GetClassInfo(theObject.GetType()); }

        internal object GetKeyValue(object theObject) {
            XPClassInfo ci = GetClassInfo(theObject);
            return ci == null || ci.KeyProperty == null ? null : ci.KeyProperty.GetValue(theObject);
        }

        public T FindObject<T>(CriteriaOperator criteria) { return (T)FindObject(typeof(T), criteria); }

        internal object FindObject(Type classType, CriteriaOperator criteria) {
            return Query(GetClassInfo(classType), criteria).FirstOrDefault();
        }

        public IList GetObjects(Type classType, CriteriaOperator criteria) {
            return new ArrayList(Query(GetClassInfo(classType), criteria));
        }

        public T GetObjectByKey<T>(object id) { return (T)GetObjectByKey(typeof(T), id); }

        internal object GetObjectByKey(Type classType, object id) { return GetObjectByKey(classType, id, false); }

        object GetObjectByKey(Type classType, object id, bool includeDeleted) {
            XPClassInfo ci = GetClassInfo(classType);
            object key = ci == null ? null : NormalizeKey(ci, id);
            if (key == null) return null;
            XPBaseObject found;
            if (identity.TryGetValue(key, out found)) return classType.IsInstanceOfType(found) && (includeDeleted || !found.IsDeleted) ? found : null;
            return LoadStored(ci, ci.KeyProperty.Name, SqliteDataLayer.ToDb(key)).FirstOrDefault();
        }

        object NormalizeKey(XPClassInfo ci, object id) {
            if (id == null || ci.KeyProperty == null) return null;
            XPBaseObject o = id as XPBaseObject;
            if (o != null) return GetKeyValue(o);
            Type kt = ci.KeyProperty.MemberType;
            if (kt.IsInstanceOfType(id)) return id;
            if (kt == typeof(Guid)) {
                Guid g;
                return Guid.TryParse(id.ToString(), out g) ? (object)g : null;
            }
            try { return Convert.ChangeType(id, kt); } catch (Exception) { return null; }
        }

        public bool IsNewObject(object theObject) {
            XPBaseObject o = theObject as XPBaseObject;
            return o != null && newSet.Contains(o);
        }

        public void Save(object theObject) {
            XPBaseObject o = (XPBaseObject)theObject;
            if (o.IsDeleted) return;
            if (IsUnitOfWork) { if (!explicitSaves.Contains(o)) explicitSaves.Add(o); } else Commit(new[] { o }, new List<XPBaseObject>(), false);
        }

        internal void Delete(object theObject) {
            XPBaseObject o = (XPBaseObject)theObject;
            List<XPBaseObject> deleted = new List<XPBaseObject>();
            List<XPBaseObject> touched = new List<XPBaseObject>();
            CollectDeleted(o, deleted, touched);
            if (IsUnitOfWork) pendingDeletes.AddRange(deleted);
            else Commit(touched.Where(t => !t.IsDeleted), deleted, false);
        }

        void CollectDeleted(XPBaseObject o, List<XPBaseObject> deleted, List<XPBaseObject> touched) {
            if (o == null || o.IsDeleted) return;
            o.IsDeleted = true;
            deleted.Add(o);
            foreach (XPMemberInfo m in o.ClassInfo.Members) {
                XPMemberInfo other = m.AssociatedMember;
                if (m.IsCollection && other != null) {
                    List<XPBaseObject> items = o.GetCollectionFor(m).Cast<XPBaseObject>().ToList();
                    foreach (XPBaseObject e in items) {
                        if (m.IsManyToMany) {
                            XPBaseCollection oc = e.FindCollection(other.Name);
                            if (oc != null && oc.IsLoaded) oc.RemoveInternal(o);
                        } else if (m.IsAggregated) CollectDeleted(e, deleted, touched);
                        else if (other.GetValue(e) == o) { other.SetValue(e, null); touched.Add(e); }
                    }
                } else if (!m.IsCollection && m.IsPersistent && m.IsAggregated && m.ReferenceType != null) {
                    CollectDeleted(m.GetValue(o) as XPBaseObject, deleted, touched);
                }
            }
            foreach (XPBaseCollection c in LiveCollections()) {
                if (c.IsLoaded) c.RemoveInternal(o);
            }
        }

        internal bool Attach(XPBaseObject o) {
            if (loadingNext) { loadingNext = false; return true; }
            newObjects.Add(o);
            newSet.Add(o);
            object key = GetKeyValue(o);
            if (key != null) identity[key] = o;
            return false;
        }

        internal void RegisterCollection(XPBaseCollection c) {
            if (collections.Count > 64) collections.RemoveAll(w => !w.IsAlive);
            collections.Add(new WeakReference(c));
        }

        IEnumerable<XPBaseCollection> LiveCollections() {
            return collections.Select(w => w.Target as XPBaseCollection).Where(c => c != null).ToList();
        }

        XPBaseObject Materialize(XPClassInfo c, Dictionary<string, object> row) {
            XPMemberInfo keyMember = c.KeyProperty;
            object key = SqliteDataLayer.FromDb(keyMember.MemberType, row[keyMember.MappingField]);
            XPBaseObject o;
            if (identity.TryGetValue(key, out o)) return o;
            loadingNext = true;
            try { o = (XPBaseObject)c.CreateNewObject(this); } finally { loadingNext = false; }
            keyMember.SetValue(o, key);
            identity[key] = o;
            try {
                foreach (XPMemberInfo m in c.PersistentMembers) {
                    object v;
                    if (m == keyMember || !row.TryGetValue(m.MappingField, out v)) continue;
                    m.SetValue(o, m.ReferenceType != null ? (v == null ? null : GetObjectByKey(m.MemberType, v, true)) : SqliteDataLayer.FromDb(m.MemberType, v));
                }
            } finally { o.EndLoading(); }
            snapshots[o] = Snapshot(o);
            return o;
        }

        // The stored objects of the class and its subclasses: all of them (memberName null), or those whose member's column holds dbValue.
        IEnumerable<XPBaseObject> LoadStored(XPClassInfo ci, string memberName, object dbValue) {
            foreach (XPClassInfo c in Dictionary.ConcreteClasses(ci)) {
                string column = memberName == null ? null : c.FindMember(memberName).MappingField;
                foreach (Dictionary<string, object> row in Layer.Select(c, column, dbValue)) yield return Materialize(c, row);
            }
        }

        /// <summary>
        /// Criteria are checked in memory against every stored row of the class and its subclasses
        /// plus the session's unsaved new objects, and objects deleted in the session drop out;
        /// XPO's FindObject and GetObjects by default evaluate criteria against stored data only
        /// and ignore uncommitted changes.
        /// </summary>
        internal List<XPBaseObject> Query(XPClassInfo ci, CriteriaOperator criteria) {
            List<XPBaseObject> result = new List<XPBaseObject>();
            if (ci == null) return result;
            HashSet<XPBaseObject> seen = new HashSet<XPBaseObject>();
            foreach (XPBaseObject o in LoadStored(ci, null, null)) {
                if (seen.Add(o)) result.Add(o);
            }
            foreach (XPBaseObject o in newObjects.ToList()) {
                if (ci.ClassType.IsInstanceOfType(o) && seen.Add(o)) result.Add(o);
            }
            return result.Where(o => !o.IsDeleted && (ReferenceEquals(criteria, null) || criteria.Fit(o))).ToList();
        }

        internal List<XPBaseObject> FindByMember(Type classType, string memberName, object value) {
            XPClassInfo ci = GetClassInfo(classType);
            List<XPBaseObject> result = LoadStored(ci, memberName, SqliteDataLayer.ToDb(value)).ToList();
            result.AddRange(newObjects.Where(o => ci.ClassType.IsInstanceOfType(o) && !result.Contains(o)));
            XPMemberInfo m = ci.FindMember(memberName);
            return result.Where(o => !o.IsDeleted && CriteriaOperator.Compare(m.GetValue(o), value) == 0).ToList();
        }

        internal List<XPBaseObject> LoadCollection(XPBaseCollection c) {
            if (c.Owner == null) return Query(GetClassInfo(c.ObjectType), c.Criteria);
            List<XPBaseObject> list = LoadAssociation(c.Owner, c.Member);
            return ReferenceEquals(c.Criteria, null) ? list : list.Where(o => c.Criteria.Fit(o)).ToList();
        }

        List<XPBaseObject> LoadAssociation(XPBaseObject owner, XPMemberInfo m) {
            XPMemberInfo other = m.AssociatedMember;
            XPClassInfo elementInfo = GetClassInfo(m.CollectionElementType);
            List<XPBaseObject> result = new List<XPBaseObject>();
            if (other == null || elementInfo == null) return result;
            object ownerKey = SqliteDataLayer.ToDb(GetKeyValue(owner));
            bool saved = !IsNewObject(owner);
            if (!m.IsManyToMany) {
                List<XPBaseObject> candidates = saved ? LoadStored(elementInfo, other.Name, ownerKey).ToList() : new List<XPBaseObject>();
                candidates.AddRange(identity.Values.Where(o => elementInfo.ClassType.IsInstanceOfType(o)).ToList());
                foreach (XPBaseObject o in candidates) {
                    if (!o.IsDeleted && ReferenceEquals(other.GetValue(o), owner) && !result.Contains(o)) result.Add(o);
                }
                return result;
            }
            if (saved) {
                foreach (string key in Layer.SelectLinks(m, ownerKey)) {
                    XPBaseObject o = GetObjectByKey(m.CollectionElementType, key) as XPBaseObject;
                    if (o != null && !result.Contains(o)) result.Add(o);
                }
            }
            foreach (XPBaseObject o in identity.Values.Where(x => elementInfo.ClassType.IsInstanceOfType(x)).ToList()) {
                XPBaseCollection oc = o.FindCollection(other.Name);
                if (oc == null || !oc.IsLoaded) continue;
                bool linked = oc.Contains(owner);
                if (linked && !result.Contains(o)) result.Add(o);
                if (!linked) result.Remove(o);
            }
            result.RemoveAll(o => o.IsDeleted);
            return result;
        }

        internal void SyncReference(XPBaseObject obj, XPMemberInfo m, object oldValue, object newValue) {
            XPMemberInfo other = m.AssociatedMember;
            if (other == null || !other.IsCollection) return;
            XPBaseObject oldOwner = oldValue as XPBaseObject;
            XPBaseCollection c = oldOwner == null ? null : oldOwner.FindCollection(other.Name);
            if (c != null && c.IsLoaded) c.RemoveInternal(obj);
            XPBaseObject newOwner = newValue as XPBaseObject;
            c = newOwner == null ? null : newOwner.FindCollection(other.Name);
            if (c != null && c.IsLoaded && !c.Contains(obj)) c.AddInternal(obj);
        }

        object[] Snapshot(XPBaseObject o) {
            return o.ClassInfo.PersistentMembers.Select(m => m.GetValue(o)).ToArray();
        }

        static bool SameValue(object a, object b) {
            byte[] ba = a as byte[], bb = b as byte[];
            if (ba != null && bb != null) return ba.SequenceEqual(bb);
            return Equals(a, b);
        }

        /// <summary>
        /// A change is found by comparing current values with the snapshot taken at load or last
        /// save, so no change notice is needed and a value set back to its old one counts as
        /// unchanged; an XPO unit of work saves the objects marked modified through OnChanged.
        /// </summary>
        internal bool IsDirty(XPBaseObject o) {
            if (o.IsDeleted || o.IsLoading) return false;
            if (newSet.Contains(o) || o.LinksChanged) return true;
            object[] snap;
            if (!snapshots.TryGetValue(o, out snap)) return false;
            object[] now = Snapshot(o);
            for (int i = 0; i < now.Length; i++) if (!SameValue(snap[i], now[i])) return true;
            return false;
        }

        internal List<XPBaseObject> ObjectsToSave() {
            List<XPBaseObject> list = newObjects.Where(o => !o.IsDeleted).ToList();
            HashSet<XPBaseObject> seen = new HashSet<XPBaseObject>(list);
            list.AddRange(explicitSaves.Where(o => !o.IsDeleted && seen.Add(o)));
            list.AddRange(identity.Values.ToList().Where(o => !seen.Contains(o) && IsDirty(o)));
            return list;
        }

        internal void CommitChangesCore() {
            Commit(new XPBaseObject[0], pendingDeletes.ToList(), true);
        }

        void Commit(IEnumerable<XPBaseObject> seeds, List<XPBaseObject> deletes, bool all) {
            List<XPBaseObject> saving = new List<XPBaseObject>();
            HashSet<XPBaseObject> inSave = new HashSet<XPBaseObject>();
            Action<XPBaseObject> add = o => { if (o != null && o.Session == this && !o.IsDeleted && inSave.Add(o)) saving.Add(o); };
            foreach (XPBaseObject s in seeds) add(s);
            HashSet<XPBaseObject> called = new HashSet<XPBaseObject>();
            bool more = true;
            while (more) {
                more = false;
                if (all) foreach (XPBaseObject o in ObjectsToSave()) add(o);
                for (int i = 0; i < saving.Count; i++) {
                    XPBaseObject o = saving[i];
                    foreach (XPMemberInfo m in o.ClassInfo.PersistentMembers.Where(x => x.ReferenceType != null)) {
                        XPBaseObject v = m.GetValue(o) as XPBaseObject;
                        if (v != null && (IsNewObject(v) || (m.IsAggregated && IsDirty(v)))) add(v);
                    }
                    foreach (XPMemberInfo m in o.ClassInfo.CollectionMembers) {
                        XPBaseCollection c = o.FindCollection(m.Name);
                        if (c == null || !c.IsLoaded || !(m.IsAggregated || m.IsManyToMany)) continue;
                        foreach (XPBaseObject e in c.Cast<XPBaseObject>()) if (IsNewObject(e) || (m.IsAggregated && IsDirty(e))) add(e);
                    }
                }
                foreach (XPBaseObject o in saving.ToList()) {
                    if (called.Add(o)) { o.DoSaving(); more = true; }
                }
            }
            List<XPBaseObject> written = saving.Where(o => !o.IsDeleted && (IsNewObject(o) || IsDirty(o) || explicitSaves.Contains(o))).ToList();
            List<AuditChange> changes = new List<AuditChange>();
            SqliteDataLayer layer = Layer;
            layer.Begin();
            try {
                foreach (XPBaseObject d in deletes.Where(x => !IsNewObject(x))) {
                    layer.Delete(d.ClassInfo, SqliteDataLayer.ToDb(GetKeyValue(d)));
                    changes.Add(new AuditChange(d, "ObjectDeleted", null, null, null));
                }
                foreach (XPBaseObject o in written) WriteObject(o, changes);
                List<XPBaseObject> auditItems = AuditedObjectWeakReference.CreateItems(this, changes);
                foreach (XPBaseObject a in auditItems) WriteObject(a, null);
                written.AddRange(auditItems);
                layer.End(true);
            } catch {
                layer.End(false);
                throw;
            }
            foreach (XPBaseObject o in written) {
                newObjects.Remove(o);
                newSet.Remove(o);
                explicitSaves.Remove(o);
                o.LinksChanged = false;
                snapshots[o] = Snapshot(o);
            }
            foreach (XPBaseObject d in deletes) {
                object key = GetKeyValue(d);
                if (key != null) identity.Remove(key);
                snapshots.Remove(d);
                newObjects.Remove(d);
                newSet.Remove(d);
                explicitSaves.Remove(d);
                pendingDeletes.Remove(d);
            }
        }

        void WriteObject(XPBaseObject o, List<AuditChange> changes) {
            XPClassInfo ci = o.ClassInfo;
            List<XPMemberInfo> members = ci.PersistentMembers.ToList();
            object[] now = members.Select(m => m.GetValue(o)).ToArray();
            object key = SqliteDataLayer.ToDb(GetKeyValue(o));
            if (IsNewObject(o)) {
                Layer.Insert(ci, members.Select((m, i) => new KeyValuePair<string, object>(m.MappingField, SqliteDataLayer.ToDb(now[i]))).ToList());
                if (changes != null) changes.Add(new AuditChange(o, "ObjectCreated", null, null, null));
            } else {
                object[] snap;
                snapshots.TryGetValue(o, out snap);
                List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();
                for (int i = 0; i < members.Count; i++) {
                    if (snap != null && SameValue(snap[i], now[i])) continue;
                    values.Add(new KeyValuePair<string, object>(members[i].MappingField, SqliteDataLayer.ToDb(now[i])));
                    if (changes != null) changes.Add(new AuditChange(o, "ObjectChanged", members[i].IsPublic ? members[i].Name : members[i].MappingField, snap == null ? null : snap[i], now[i]));
                }
                Layer.Update(ci, key, values);
            }
            if (!o.LinksChanged) return;
            foreach (XPMemberInfo m in ci.CollectionMembers.Where(x => x.IsManyToMany)) {
                XPBaseCollection c = o.FindCollection(m.Name);
                if (c == null || !c.IsLoaded) continue;
                HashSet<string> stored = new HashSet<string>(Layer.SelectLinks(m, key));
                HashSet<string> current = new HashSet<string>(c.Cast<XPBaseObject>().Select(e => (string)SqliteDataLayer.ToDb(GetKeyValue(e))));
                foreach (string k in current.Where(k => !stored.Contains(k))) Layer.AddLink(m, key, k);
                foreach (string k in stored.Where(k => !current.Contains(k))) Layer.RemoveLink(m, key, k);
            }
        }

        internal void RollbackCore() {
            foreach (XPBaseObject o in newObjects.ToList()) {
                object key = GetKeyValue(o);
                if (key != null) identity.Remove(key);
                o.IsDeleted = true;
            }
            newObjects.Clear();
            newSet.Clear();
            foreach (KeyValuePair<XPBaseObject, object[]> p in snapshots.ToList()) {
                XPBaseObject o = p.Key;
                o.IsDeleted = false;
                o.LinksChanged = false;
                if (IsDirty(o)) {
                    List<XPMemberInfo> members = o.ClassInfo.PersistentMembers.ToList();
                    o.BeginLoading();
                    try { for (int i = 0; i < members.Count; i++) members[i].SetValue(o, p.Value[i]); } finally { o.EndLoading(); }
                }
            }
            pendingDeletes.Clear();
            explicitSaves.Clear();
            foreach (XPBaseCollection c in LiveCollections()) c.Unload();
        }
    }

    public class UnitOfWork : Session {
        public UnitOfWork(IDataLayer layer) : base(layer) { }
        internal override bool IsUnitOfWork { get { return true; } }
        internal void CommitChanges() { CommitChangesCore(); }
        public void RollbackTransaction() { RollbackCore(); }
        internal ICollection GetObjectsToSave() { return ObjectsToSave(); }
    }

    internal sealed class AuditChange {
        public AuditChange(XPBaseObject target, string operation, string propertyName, object oldValue, object newValue) {
            Target = target;
            Operation = operation;
            PropertyName = propertyName;
            OldValue = oldValue;
            NewValue = newValue;
        }
        public XPBaseObject Target { get; private set; }
        public string Operation { get; private set; }
        public string PropertyName { get; private set; }
        public object OldValue { get; private set; }
        public object NewValue { get; private set; }
    }
}
