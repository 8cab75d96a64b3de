// Stand-in for DevExpress XPO: the persistent object base (change notification, collections, save hooks).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Xpo {
    public abstract class XPBaseObject : INotifyPropertyChanged {
        static readonly MethodInfo createCollectionMethod = typeof(XPBaseObject).GetMethod("CreateCollection", BindingFlags.Instance | BindingFlags.NonPublic);
        readonly Session session;
        readonly Dictionary<string, XPBaseCollection> collections = new Dictionary<string, XPBaseCollection>();
        bool isLoading;

        protected XPBaseObject(Session session) {
            this.session = session ?? Session.DefaultSession;
            isLoading = this.session.Attach(this);
            if (!isLoading) AfterConstruction();
        }

        public Session Session { get { return session; } }
        internal XPClassInfo ClassInfo { get { return session.GetClassInfo(GetType()); } }
        public bool IsLoading { get { return isLoading; } }
        internal bool IsDeleted { get; set; }
        internal bool LinksChanged { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void AfterConstruction() { }
        protected virtual void OnSaving() { }
        internal void DoSaving() { OnSaving(); }
        internal void BeginLoading() { isLoading = true; }
        internal void EndLoading() { isLoading = false; }

        public void Save() { session.Save(this); }
        public void Delete() { session.Delete(this); }

        protected bool SetPropertyValue<T>(string propertyName, ref T propertyValueHolder, T newValue) {
            T oldValue = propertyValueHolder;
            if (EqualityComparer<T>.Default.Equals(oldValue, newValue)) return false;
            propertyValueHolder = newValue;
            if (!isLoading) {
                XPMemberInfo m = ClassInfo.FindMember(propertyName);
                if (m != null && m.IsAssociation && !m.IsCollection) session.SyncReference(this, m, oldValue, newValue);
                OnChanged(propertyName);
            }
            return true;
        }

        /// <summary>
        /// OnChanged takes only the property name in this stub. XPO's XPBaseObject.OnChanged also
        /// passes the old and new value, so overrides here cannot see either value.
        /// </summary>
        protected virtual void OnChanged(string propertyName) {
            if (isLoading) return;
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        protected XPCollection GetCollection(string propertyName) {
            XPBaseCollection c;
            if (!collections.TryGetValue(propertyName, out c)) {
                XPMemberInfo m = ClassInfo.FindMember(propertyName);
                Type elementType = (m == null ? null : m.CollectionElementType) ?? typeof(XPBaseObject);
                try {
                    c = (XPBaseCollection)createCollectionMethod.MakeGenericMethod(elementType).Invoke(this, new object[] { m });
                } catch (TargetInvocationException e) {
                    throw e.InnerException;
                }
                collections[propertyName] = c;
            }
            return (XPCollection)c;
        }

        protected XPCollection<T> GetCollection<T>(string propertyName) where T : class {
            XPBaseCollection c;
            if (!collections.TryGetValue(propertyName, out c)) {
                c = CreateCollection<T>(ClassInfo.FindMember(propertyName));
                collections[propertyName] = c;
            }
            return (XPCollection<T>)c;
        }

        protected virtual XPCollection<T> CreateCollection<T>(XPMemberInfo property) where T : class {
            return new XPCollection<T>(session, this, property);
        }

        internal XPBaseCollection FindCollection(string propertyName) {
            XPBaseCollection c;
            return collections.TryGetValue(propertyName, out c) ? c : null;
        }

        internal XPBaseCollection GetCollectionFor(XPMemberInfo member) {
            return FindCollection(member.Name) ?? member.GetValue(this) as XPBaseCollection ?? GetCollection(member.Name);
        }
    }
}
