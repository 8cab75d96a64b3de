// Stand-in for DevExpress XAF: views (list and detail), their collection source, frames and windows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace DevExpress.ExpressApp {
    public enum ViewType { Any, ListView, DetailView }

    public abstract class View {
        private object currentObject;

        internal View(XafApplication application, ObjectSpace objectSpace, DictionaryNode info, Type objectType) {
            Application = application;
            ObjectSpace = objectSpace;
            Info = info;
            ObjectType = objectType;
        }
        internal XafApplication Application { get; private set; }
        public Type ObjectType { get; private set; }
        public ObjectSpace ObjectSpace { get; private set; }
        public DictionaryNode Info { get; private set; }
        public object CurrentObject {
            get { return currentObject; }
            internal set {
                if (currentObject == value) return;
                currentObject = value;
                OnCurrentObjectChanged();
            }
        }
        public abstract IList SelectedObjects { get; }
        internal string Id { get { return Info.GetAttributeValue("ID"); } }
        internal string Caption { get { return Info.GetCaption(Id); } }
        internal event EventHandler InfoChanged;

        public void SetInfo(DictionaryNode info) {
            Info = info;
            OnInfoChanged();
            if (InfoChanged != null) InfoChanged(this, EventArgs.Empty);
        }
        internal abstract bool Fits(ViewType viewType);
        internal virtual void Detach() { }
        internal virtual void OnInfoChanged() { }
        internal virtual void OnCurrentObjectChanged() { }
    }

    public class ListView : View {
        private readonly List<object> selected = new List<object>();

        internal ListView(XafApplication application, CollectionSource collectionSource, DictionaryNode info, bool isRoot)
            : base(application, collectionSource.ObjectSpace, info, collectionSource.ObjectType) {
            CollectionSource = collectionSource;
            IsRoot = isRoot;
            Columns = application.GetListViewColumns(info);
            application.ObjectSpaceCommitted += OnObjectSpaceCommitted;
        }
        public CollectionSource CollectionSource { get; private set; }
        internal bool IsRoot { get; private set; }
        // The model's Column nodes shown, in order (attributes PropertyName, Caption).
        internal IList<DictionaryNode> Columns { get; private set; }
        public override IList SelectedObjects { get { return selected.AsReadOnly(); } }

        internal void SetSelectedObjects(IEnumerable objects) {
            selected.Clear();
            if (objects != null) foreach (object obj in objects) selected.Add(obj);
            CurrentObject = selected.Count > 0 ? selected[0] : null;
        }
        internal override bool Fits(ViewType viewType) {
            return viewType != ViewType.DetailView;
        }
        internal override void Detach() {
            Application.ObjectSpaceCommitted -= OnObjectSpaceCommitted;
        }
        // Objects committed by another object space show up in a loaded list.
        private void OnObjectSpaceCommitted(object sender, EventArgs e) {
            if (sender != ObjectSpace && CollectionSource.IsLoaded) CollectionSource.Reload();
        }
        internal override void OnInfoChanged() {
            Columns = Application.GetListViewColumns(Info);
        }
    }

    public class DetailView : View {
        private readonly List<DetailViewItem> items = new List<DetailViewItem>();
        private INotifyPropertyChanged watched;

        internal DetailView(XafApplication application, ObjectSpace objectSpace, object obj, DictionaryNode info, Type objectType)
            : base(application, objectSpace, info, objectType) {
            ViewEditMode = ViewEditMode.Edit;
            CurrentObject = obj;
            BuildItems();
        }
        public ViewEditMode ViewEditMode { get; internal set; }
        public override IList SelectedObjects { get { return CurrentObject == null ? new object[0] : new object[] { CurrentObject }; } }
        internal IList<DetailViewItem> Items { get { return items.AsReadOnly(); } }

        public DetailViewItem FindItem(string id) {
            return items.Find(i => i.Id == id);
        }
        // Builds controls of every item (the templates call this when they show the view).
        internal void CreateControls() {
            foreach (DetailViewItem item in items) item.CreateControl();
        }
        internal void ReadValues() {
            foreach (DetailViewItem item in items) item.Refresh();
        }
        internal override bool Fits(ViewType viewType) {
            return viewType != ViewType.ListView;
        }
        internal override void OnInfoChanged() {
            BuildItems();
        }
        internal override void OnCurrentObjectChanged() {
            Watch(CurrentObject);
            ReadValues();
        }
        internal override void Detach() {
            Watch(null);
        }
        // A value set in code (e.g. by an action) shows in its editor.
        private void Watch(object obj) {
            if (watched != null) watched.PropertyChanged -= OnObjectChanged;
            watched = obj as INotifyPropertyChanged;
            if (watched != null) watched.PropertyChanged += OnObjectChanged;
        }
        private void OnObjectChanged(object sender, PropertyChangedEventArgs e) {
            foreach (DetailViewItem item in items) if (item.Id == e.PropertyName) item.Refresh();
        }
        private void BuildItems() {
            items.Clear();
            DictionaryNode itemsNode = Info.FindChildNode("Items");
            if (itemsNode == null) return;
            XPClassInfo classInfo = Application.XPDictionary.GetClassInfo(ObjectType);
            foreach (DictionaryNode itemNode in itemsNode.ChildNodes) {
                XPMemberInfo member = classInfo.FindMember(itemNode.GetAttributeValue("PropertyName"));
                if (member == null) continue;
                DetailViewItem item = Application.CreateDetailViewItem(this, itemNode, member);
                if (item != null) items.Add(item);
            }
        }
    }

    public class CollectionSource {
        private XPCollection collection;

        public CollectionSource(ObjectSpace objectSpace, Type objectType) {
            ObjectSpace = objectSpace;
            ObjectType = objectType;
        }
        internal ObjectSpace ObjectSpace { get; private set; }
        internal Type ObjectType { get; private set; }
        public bool IsLoaded { get; private set; }
        public event EventHandler CollectionChanged;

        // The objects of the type in the object space; loaded on first use, which raises CollectionChanged.
        internal XPCollection Collection {
            get {
                if (collection == null) collection = new XPCollection(ObjectSpace.Session, ObjectType);
                if (!IsLoaded) {
                    int count = collection.Count;
                    IsLoaded = true;
                    RaiseCollectionChanged();
                }
                return collection;
            }
        }
        internal void Reload() {
            if (collection != null) collection.Reload();
            IsLoaded = false;
            object loaded = Collection;
        }
        private void RaiseCollectionChanged() {
            if (CollectionChanged != null) CollectionChanged(this, EventArgs.Empty);
        }
    }

    public class Frame {
        private readonly List<Controller> controllers = new List<Controller>();

        internal Frame(XafApplication application) {
            Application = application;
        }
        internal XafApplication Application { get; private set; }
        public View View { get; private set; }
        internal IList<Controller> Controllers { get { return controllers.AsReadOnly(); } }
        // After the view changes (controllers already re-activated) and when an action's state changes.
        internal event EventHandler ViewChanged;
        internal event EventHandler ActionsChanged;

        // Actions of active controllers whose own Active holds, in controller order.
        internal IList<ActionBase> VisibleActions {
            get {
                List<ActionBase> result = new List<ActionBase>();
                foreach (Controller controller in controllers) {
                    foreach (ActionBase action in controller.Actions) if (action.Visible) result.Add(action);
                }
                return result;
            }
        }
        internal ActionBase FindAction(string id) {
            foreach (Controller controller in controllers) {
                foreach (ActionBase action in controller.Actions) if (action.Id == id) return action;
            }
            return null;
        }
        internal T GetController<T>() where T : Controller {
            return (T)controllers.Find(c => c is T);
        }
        internal void AddController(Controller controller) {
            controllers.Add(controller);
            controller.Frame = this;
            foreach (ActionBase action in controller.Actions) action.Changed += delegate { RaiseActionsChanged(); };
        }
        internal void ActivateWindowControllers() {
            foreach (Controller controller in controllers) {
                if (!(controller is ViewController)) controller.UpdateActivity();
            }
        }
        internal void SetView(View view) {
            if (View != null && View != view) View.Detach();
            View = view;
            foreach (Controller controller in controllers) {
                ViewController viewController = controller as ViewController;
                if (viewController != null) viewController.SetView(view);
            }
            if (ViewChanged != null) ViewChanged(this, EventArgs.Empty);
        }
        internal void RaiseActionsChanged() {
            if (ActionsChanged != null) ActionsChanged(this, EventArgs.Empty);
        }
        internal void DeactivateControllers() {
            if (View != null) View.Detach();
            foreach (Controller controller in controllers) {
                ViewController viewController = controller as ViewController;
                if (viewController != null) viewController.SetView(null);
                controller.Deactivate();
            }
        }
    }

    public class Window : Frame {
        internal Window(XafApplication application, bool isMain) : base(application) {
            IsMain = isMain;
        }
        internal bool IsMain { get; private set; }
        public object Template { get; private set; }
        public event EventHandler TemplateChanged;
        internal PopupWindowShowAction PopupAction { get; set; }
        // An object opened from a nested list: edited in its parent's object space, saved with the parent.
        internal bool IsNested { get; set; }

        internal void SetTemplate(object template) {
            Template = template;
            if (TemplateChanged != null) TemplateChanged(this, EventArgs.Empty);
        }
        // A nested window only closes: its changes stay in (or, for a new object, are dropped by) its parent.
        internal void AcceptPopup() {
            if (PopupAction == null) Close();
            else PopupAction.Accept(this);
        }
        internal void CancelPopup() {
            if (PopupAction == null) Close();
            else PopupAction.Cancel(this);
        }
        /// <summary>
        /// This stub only deactivates and disposes the controllers, with no Closing or Closed
        /// events; XAF's Window.Close raises them, and a Closing handler can cancel the close.
        /// </summary>
        internal void Close() {
            DeactivateControllers();
            foreach (Controller controller in Controllers) controller.Dispose();
        }
    }

    public class ObjectSpace {
        private readonly UnitOfWork session;

        /// <summary>
        /// This stub ignores the typesInfo argument and keeps only the session, while the XAF
        /// object space keeps the types info for its type metadata.
        /// </summary>
        public ObjectSpace(UnitOfWork session, DevExpress.ExpressApp.DC.Xpo.XpoTypesInfoAdapter typesInfo) {
            this.session = session;
        }
        public Session Session { get { return session; } }
        internal bool IsModified { get { return session.GetObjectsToSave().Count > 0; } }
        internal event EventHandler Committed;

        public void SetModified(object obj) {
            if (obj != null) session.Save(obj);
        }
        // Checks the Save-context rules of every object to save (throws naming the property), then commits.
        public void CommitChanges() {
            // This stub checks the Save-context rules inside the object space itself, so the check
            // runs on every commit. In XAF the check comes from the validation module, which hooks
            // into the commit.
            DevExpress.Persistent.Validation.RuleValidator.Validate(session.GetObjectsToSave(), DevExpress.Persistent.Validation.DefaultContexts.Save);
            session.CommitChanges();
            if (Committed != null) Committed(this, EventArgs.Empty);
        }
        internal void Rollback() {
            session.RollbackTransaction();
        }
        internal object CreateObject(Type type) {
            return session.GetClassInfo(type).CreateNewObject(session);
        }
        // The same persistent object as seen by this object space.
        internal object GetObject(object obj) {
            if (obj == null) return null;
            XPBaseObject persistent = obj as XPBaseObject;
            if (persistent != null && persistent.Session == session) return obj;
            return session.GetObjectByKey(obj.GetType(), session.GetKeyValue(obj));
        }
        internal void Delete(object obj) {
            session.Delete(obj);
        }
    }
}
