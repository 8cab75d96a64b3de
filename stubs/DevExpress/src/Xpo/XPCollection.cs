// Stand-in for DevExpress XPO: bindable collections (queries by criteria and association ends).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo {
    public delegate void XPCollectionChangedEventHandler(object sender, XPCollectionChangedEventArgs e);

    public class XPCollectionChangedEventArgs : EventArgs {
        internal XPCollectionChangedEventArgs() { }
    }

    public abstract class XPBaseCollection : IBindingList, ITypedList {
        readonly Session session;
        CriteriaOperator criteria, filter;
        List<object> all, items;

        internal XPBaseCollection(Session session, Type objectType, CriteriaOperator criteria, XPBaseObject owner, XPMemberInfo member) {
            this.session = session;
            ObjectType = objectType;
            this.criteria = criteria;
            Owner = owner;
            Member = member;
            session.RegisterCollection(this);
        }

        internal XPBaseObject Owner { get; private set; }
        internal XPMemberInfo Member { get; private set; }
        public Session Session { get { return session; } }
        public Type ObjectType { get; private set; }
        public bool IsLoaded { get { return all != null; } }
        public int Count { get { return Items.Count; } }

        public event XPCollectionChangedEventHandler CollectionChanged;
        public event ListChangedEventHandler ListChanged;

        public CriteriaOperator Criteria {
            get { return criteria; }
            set { criteria = value; Unload(); RaiseListChanged(ListChangedType.Reset, -1); }
        }

        public CriteriaOperator Filter {
            get { return filter; }
            set {
                filter = value;
                if (all != null) items = all.Where(Fits).ToList();
                RaiseListChanged(ListChangedType.Reset, -1);
            }
        }

        List<object> Items {
            get {
                if (all == null) {
                    all = session.LoadCollection(this).Cast<object>().ToList();
                    items = all.Where(Fits).ToList();
                    foreach (object o in all) Hook(o, true);
                }
                return items;
            }
        }

        bool Fits(object o) { return ReferenceEquals(filter, null) || filter.Fit(o); }

        void Hook(object o, bool on) {
            INotifyPropertyChanged n = o as INotifyPropertyChanged;
            if (n == null) return;
            n.PropertyChanged -= ItemPropertyChanged;
            if (on) n.PropertyChanged += ItemPropertyChanged;
        }

        void ItemPropertyChanged(object sender, PropertyChangedEventArgs e) {
            int i = items == null ? -1 : items.IndexOf(sender);
            if (i >= 0) RaiseListChanged(ListChangedType.ItemChanged, i);
        }

        internal void Reload() {
            Unload();
            RaiseListChanged(ListChangedType.Reset, -1);
        }

        internal void Unload() {
            if (all != null) foreach (object o in all) Hook(o, false);
            all = null;
            items = null;
        }

        void RaiseListChanged(ListChangedType type, int index) {
            ListChangedEventHandler h = ListChanged;
            if (h != null) h(this, new ListChangedEventArgs(type, index));
        }

        internal void AddInternal(object o) {
            if (all == null || all.Contains(o)) return;
            all.Add(o);
            Hook(o, true);
            if (Fits(o)) {
                items.Add(o);
                RaiseListChanged(ListChangedType.ItemAdded, items.Count - 1);
            }
            XPCollectionChangedEventHandler h = CollectionChanged;
            if (h != null) h(this, new XPCollectionChangedEventArgs());
        }

        internal void RemoveInternal(object o) {
            if (all == null || !all.Remove(o)) return;
            Hook(o, false);
            int i = items.IndexOf(o);
            if (i >= 0) {
                items.RemoveAt(i);
                RaiseListChanged(ListChangedType.ItemDeleted, i);
            }
            XPCollectionChangedEventHandler h = CollectionChanged;
            if (h != null) h(this, new XPCollectionChangedEventArgs());
        }

        XPMemberInfo OtherEnd { get { return Owner != null && Member != null ? Member.AssociatedMember : null; } }

        public int Add(object newObject) {
            if (newObject == null) throw new ArgumentNullException("newObject");
            if (!ObjectType.IsInstanceOfType(newObject)) throw new ArgumentException("The object is not a " + ObjectType.Name + ".");
            List<object> list = Items;
            XPMemberInfo other = OtherEnd;
            if (other != null && !other.IsCollection) other.SetValue(newObject, Owner);
            if (!all.Contains(newObject)) {
                AddInternal(newObject);
                if (other != null && other.IsCollection) {
                    Owner.LinksChanged = true;
                    XPBaseCollection oc = ((XPBaseObject)newObject).FindCollection(other.Name);
                    if (oc != null && oc.IsLoaded) oc.AddInternal(Owner);
                }
            }
            return list.IndexOf(newObject);
        }

        public void Remove(object theObject) {
            if (!Items.Contains(theObject) && !all.Contains(theObject)) return;
            XPMemberInfo other = OtherEnd;
            if (other != null && !other.IsCollection && other.GetValue(theObject) == Owner) other.SetValue(theObject, null);
            RemoveInternal(theObject);
            if (other != null && other.IsCollection) {
                Owner.LinksChanged = true;
                XPBaseCollection oc = ((XPBaseObject)theObject).FindCollection(other.Name);
                if (oc != null && oc.IsLoaded) oc.RemoveInternal(Owner);
            }
        }

        public bool Contains(object value) { return Items.Contains(value); }
        public int IndexOf(object value) { return Items.IndexOf(value); }
        public IEnumerator GetEnumerator() { return Items.ToList().GetEnumerator(); }
        internal object GetAt(int index) { return Items[index]; }
        internal List<object> ToItemList() { return Items.ToList(); }

        object IList.this[int index] { get { return GetAt(index); } set { throw new NotSupportedException(); } }
        int IList.Add(object value) { return Add(value); }
        void IList.Clear() { foreach (object o in Items.ToList()) Remove(o); }
        void IList.Insert(int index, object value) { Add(value); }
        void IList.RemoveAt(int index) { Remove(GetAt(index)); }
        bool IList.IsFixedSize { get { return false; } }
        bool IList.IsReadOnly { get { return false; } }
        void ICollection.CopyTo(Array array, int index) { ((ICollection)Items).CopyTo(array, index); }
        bool ICollection.IsSynchronized { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }

        bool IBindingList.AllowEdit { get { return true; } }
        /// <summary>
        /// AllowNew is fixed to false here, and AddNew throws. XPO's XPCollection can create a new
        /// item of the collection's object type through AddNew.
        /// </summary>
        bool IBindingList.AllowNew { get { return false; } }
        bool IBindingList.AllowRemove { get { return true; } }
        bool IBindingList.IsSorted { get { return false; } }
        ListSortDirection IBindingList.SortDirection { get { return ListSortDirection.Ascending; } }
        PropertyDescriptor IBindingList.SortProperty { get { return null; } }
        bool IBindingList.SupportsChangeNotification { get { return true; } }
        bool IBindingList.SupportsSearching { get { return false; } }
        /// <summary>
        /// This stub reports sorting as unsupported, and ApplySort and RemoveSort throw. XPO's
        /// XPCollection supports sorting.
        /// </summary>
        bool IBindingList.SupportsSorting { get { return false; } }
        void IBindingList.AddIndex(PropertyDescriptor property) { }
        object IBindingList.AddNew() { throw new NotSupportedException(); }
        void IBindingList.ApplySort(PropertyDescriptor property, ListSortDirection direction) { throw new NotSupportedException(); }
        int IBindingList.Find(PropertyDescriptor property, object key) { throw new NotSupportedException(); }
        void IBindingList.RemoveIndex(PropertyDescriptor property) { }
        void IBindingList.RemoveSort() { throw new NotSupportedException(); }

        PropertyDescriptorCollection ITypedList.GetItemProperties(PropertyDescriptor[] listAccessors) {
            return TypeDescriptor.GetProperties(ObjectType);
        }
        string ITypedList.GetListName(PropertyDescriptor[] listAccessors) { return ObjectType.Name; }
    }

    public class XPCollection : XPBaseCollection {
        public XPCollection(Session session, Type objectType) : this(session, objectType, null) { }
        public XPCollection(Session session, Type objectType, CriteriaOperator criteria) : base(session, objectType, criteria, null, null) { }
        internal XPCollection(Session session, Type objectType, XPBaseObject owner, XPMemberInfo member) : base(session, objectType, null, owner, member) { }
        public object this[int index] { get { return GetAt(index); } }
    }

    public class XPCollection<T> : XPCollection, IList<T> where T : class {
        public XPCollection(Session session) : this(session, null) { }
        public XPCollection(Session session, CriteriaOperator criteria) : base(session, typeof(T), criteria) { }
        internal XPCollection(Session session, XPBaseObject owner, XPMemberInfo member) : base(session, typeof(T), owner, member) { }

        public new T this[int index] { get { return (T)GetAt(index); } }
        T IList<T>.this[int index] { get { return this[index]; } set { throw new NotSupportedException(); } }
        public new IEnumerator<T> GetEnumerator() { return ToItemList().Cast<T>().GetEnumerator(); }
        IEnumerator<T> IEnumerable<T>.GetEnumerator() { return GetEnumerator(); }
        void ICollection<T>.Add(T item) { Add(item); }
        bool ICollection<T>.Remove(T item) { bool had = Contains(item); Remove(item); return had; }
        void ICollection<T>.Clear() { ((IList)this).Clear(); }
        bool ICollection<T>.Contains(T item) { return Contains(item); }
        int IList<T>.IndexOf(T item) { return IndexOf(item); }
        void IList<T>.Insert(int index, T item) { Add(item); }
        void IList<T>.RemoveAt(int index) { Remove(GetAt(index)); }
        void ICollection<T>.CopyTo(T[] array, int arrayIndex) { ToItemList().Cast<T>().ToList().CopyTo(array, arrayIndex); }
        bool ICollection<T>.IsReadOnly { get { return false; } }
    }
}
