// Stand-in for DevExpress XAF: the application (modules, database update, model, windows, views), modules and the current user.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Localization;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace DevExpress.ExpressApp {
    public static class SecuritySystem {
        public static object CurrentUserId { get; private set; }
        internal static string CurrentUserName { get; private set; }
        internal static void SetUser(object id, string name) {
            CurrentUserId = id;
            CurrentUserName = name;
        }
    }

    public class ModuleBase : Component {
        private readonly List<Type> requiredModuleTypes = new List<Type>();
        public ModuleBase() { }
        public List<Type> RequiredModuleTypes { get { return requiredModuleTypes; } }
        public virtual Schema GetSchema() {
            return null;
        }
        public virtual void UpdateModel(Dictionary model) { }
    }

    public class XafApplication {
        private readonly List<ModuleBase> modules = new List<ModuleBase>();
        private readonly List<Assembly> moduleAssemblies = new List<Assembly>();
        private readonly List<Type> controllerTypes = new List<Type>();

        public XafApplication() {
            ModelDifferencesFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Model.xafml");
        }
        public string ApplicationName { get; set; }
        public string ConnectionString { get; set; }
        public IList<ModuleBase> Modules { get { return modules; } }
        public Dictionary Model { get; private set; }
        internal Window MainWindow { get; private set; }
        internal XPDictionary XPDictionary { get; private set; }
        internal IDataLayer DataLayer { get; private set; }
        internal Schema Schema { get; private set; }
        internal string ModelDifferencesFile { get; set; }

        // Loads the modules (required ones first), opens the database, runs the updaters once in
        // module order in one unit of work, and builds the model.
        public void Setup() {
            LoadModules();
            List<Assembly> classAssemblies = new List<Assembly>(moduleAssemblies);
            if (!classAssemblies.Contains(typeof(XafApplication).Assembly)) classAssemblies.Add(typeof(XafApplication).Assembly);
            XPDictionary = new XPDictionary();
            XPDictionary.CollectClassInfos(classAssemblies.ToArray());
            DataLayer = XpoDefault.GetDataLayer(ConnectionString, XPDictionary);
            UpdateDatabase();
            controllerTypes.Clear();
            foreach (Assembly assembly in moduleAssemblies) {
                foreach (Type type in GetTypes(assembly)) {
                    if (IsControllerType(type)) controllerTypes.Add(type);
                }
            }
            BuildModel();
        }

        // Shows the main window: base creates it (window controllers active) with the first navigation
        // item's list view, then calls ShowWindow.
        public virtual void Start() {
            CreateWindow(true, null);
            DictionaryNode first = FirstNavigationItem(Model.RootNode.FindChildNode("NavigationItems"));
            if (first != null) ShowNavigationItem(first.GetAttributeValue("ViewID"));
            ShowWindow(MainWindow);
        }

        public ObjectSpace CreateObjectSpace() {
            ObjectSpace objectSpace = new ObjectSpace(new UnitOfWork(DataLayer), new DevExpress.ExpressApp.DC.Xpo.XpoTypesInfoAdapter(XPDictionary));
            objectSpace.Committed += delegate { if (ObjectSpaceCommitted != null) ObjectSpaceCommitted(objectSpace, EventArgs.Empty); };
            return objectSpace;
        }
        // Raised after any object space of this application commits (sender: that object space).
        internal event EventHandler ObjectSpaceCommitted;
        public string FindListViewId(Type objectType) {
            DictionaryNode node = FindViewNodeByClass("ListView", objectType);
            return node == null ? null : node.GetAttributeValue("ID");
        }
        public ListView CreateListView(string listViewId, CollectionSource collectionSource, bool isRoot) {
            return new ListView(this, collectionSource, GetViewNode("ListView", listViewId), isRoot);
        }
        public DetailView CreateDetailView(ObjectSpace objectSpace, object obj) {
            DictionaryNode node = FindViewNodeByClass("DetailView", obj.GetType());
            if (node == null) throw new ArgumentException(GetViewIdNotFoundMessage(obj.GetType().Name + "_DetailView"));
            return new DetailView(this, objectSpace, obj, node, obj.GetType());
        }

        // A window gets its own instance of every controller; window controllers activate at once,
        // view controllers when the view is set.
        internal Window CreateWindow(bool isMain, View view) {
            Window window = new Window(this, isMain);
            foreach (Type type in controllerTypes) {
                Controller controller = (Controller)Activator.CreateInstance(type, true);
                controller.Application = this;
                window.AddController(controller);
            }
            window.ActivateWindowControllers();
            if (view != null) window.SetView(view);
            if (isMain) MainWindow = window;
            return window;
        }

        // Hooks a UI overrides. Headless, a window or popup is only created: a popup stays open until
        // its AcceptPopup or CancelPopup is called.
        protected internal virtual void ShowWindow(Window window) { }
        protected internal virtual void ShowPopupWindow(Window popup) { }
        protected internal virtual PropertyEditor CreatePropertyEditor(Type objectType, DictionaryNode info, XPMemberInfo member) {
            return new PlainPropertyEditor(objectType, info);
        }

        internal ListView ShowNavigationItem(string listViewId) {
            DictionaryNode node = GetViewNode("ListView", listViewId);
            ListView view = CreateListView(listViewId, new CollectionSource(CreateObjectSpace(), GetViewObjectType(node)), true);
            MainWindow.SetView(view);
            return view;
        }
        internal Window ShowView(View view) {
            Window window = CreateWindow(false, view);
            ShowWindow(window);
            return window;
        }
        // Opens the object in a detail view with its own object space (null obj: a new object of the type).
        internal Window ShowDetailView(object obj, Type type) {
            ObjectSpace objectSpace = CreateObjectSpace();
            object target = obj == null ? objectSpace.CreateObject(type) : objectSpace.GetObject(obj);
            return ShowView(CreateDetailView(objectSpace, target));
        }

        internal DetailViewItem CreateDetailViewItem(DetailView view, DictionaryNode itemNode, XPMemberInfo member) {
            PropertyEditor editor = null;
            string editorTypeName = itemNode.GetAttributeValue("PropertyEditorType");
            if (editorTypeName.Length > 0) {
                Type editorType = FindType(editorTypeName);
                if (editorType != null) editor = (PropertyEditor)Activator.CreateInstance(editorType, view.ObjectType, itemNode);
            }
            if (editor == null) editor = CreatePropertyEditor(view.ObjectType, itemNode, member);
            if (editor == null) return null;
            editor.MemberDescriptor = member;
            editor.View = view;
            return editor;
        }

        // Column nodes of a list view: its own, else those of its class's default list view; sorted by
        // Index, a negative Index hides the column.
        internal IList<DictionaryNode> GetListViewColumns(DictionaryNode viewNode) {
            DictionaryNode columns = viewNode.FindChildNode("Columns");
            if (columns == null || columns.ChildNodeCount == 0) {
                DictionaryNode defaultNode = FindViewNodeByClass("ListView", GetViewObjectType(viewNode));
                columns = defaultNode == null ? null : defaultNode.FindChildNode("Columns");
            }
            List<KeyValuePair<int, DictionaryNode>> ordered = new List<KeyValuePair<int, DictionaryNode>>();
            if (columns != null) {
                for (int i = 0; i < columns.ChildNodeCount; i++) {
                    int index;
                    if (!int.TryParse(columns.ChildNodes[i].GetAttributeValue("Index"), out index)) index = 10000 + i;
                    if (index >= 0) ordered.Add(new KeyValuePair<int, DictionaryNode>(index, columns.ChildNodes[i]));
                }
            }
            List<DictionaryNode> result = new List<DictionaryNode>();
            foreach (KeyValuePair<int, DictionaryNode> pair in ordered.OrderBy(p => p.Key)) result.Add(pair.Value);
            return result;
        }
        // A view node's class: its ClassName, or for a variant's node the class of the view listing it.
        internal Type GetViewObjectType(DictionaryNode viewNode) {
            string className = viewNode.GetAttributeValue("ClassName");
            if (className.Length == 0) {
                DictionaryNode views = Model.RootNode.GetChildNode("Views");
                foreach (DictionaryNode view in views.ChildNodes) {
                    DictionaryNode variants = view.FindChildNode("Variants");
                    if (view != viewNode && variants != null && variants.FindChildNode("Variant", "ViewID", viewNode.GetAttributeValue("ID")) != null) {
                        return GetViewObjectType(view);
                    }
                }
            }
            return FindType(className);
        }
        internal Type FindType(string fullName) {
            if (XPDictionary != null) {
                foreach (XPClassInfo classInfo in XPDictionary.Classes) if (classInfo.FullName == fullName) return classInfo.ClassType;
            }
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies()) {
                Type type = assembly.GetType(fullName, false);
                if (type != null) return type;
            }
            return null;
        }
        internal void MergeModelDifferences(DictionaryNode diffsRoot) {
            Version version;
            if (!Version.TryParse(diffsRoot.GetAttributeValue("Version"), out version)) version = new Version(0, 0, 0, 0);
            diffsRoot.RemoveAttribute("Version");
            Dictionary diffs = new Dictionary(diffsRoot);
            foreach (ModuleBase module in modules) {
                ISchemaUpdater updater = module as ISchemaUpdater;
                if (updater != null) updater.ConvertDiffs(Model, diffs, version);
            }
            Model.CombineWith(diffs, Schema);
        }

        private void LoadModules() {
            List<ModuleBase> ordered = new List<ModuleBase>();
            foreach (ModuleBase module in new List<ModuleBase>(modules)) AddModule(module, ordered);
            modules.Clear();
            modules.AddRange(ordered);
            moduleAssemblies.Clear();
            foreach (ModuleBase module in modules) {
                if (!moduleAssemblies.Contains(module.GetType().Assembly)) moduleAssemblies.Add(module.GetType().Assembly);
            }
        }
        private void AddModule(ModuleBase module, List<ModuleBase> ordered) {
            if (ordered.Exists(m => m.GetType() == module.GetType())) return;
            foreach (Type required in module.RequiredModuleTypes) {
                ModuleBase requiredModule = ordered.Find(m => m.GetType() == required)
                    ?? modules.Find(m => m.GetType() == required)
                    ?? (ModuleBase)Activator.CreateInstance(required, true);
                AddModule(requiredModule, ordered);
            }
            if (!ordered.Exists(m => m.GetType() == module.GetType())) ordered.Add(module);
        }
        /// <summary>
        /// The updaters run on every Setup here, one per non-abstract ModuleUpdater type in each
        /// module assembly, given that assembly's version. Real XAF's database updater first
        /// compares the module versions stored in the database and runs the updaters only when an
        /// update is needed.
        /// </summary>
        private void UpdateDatabase() {
            UnitOfWork unitOfWork = new UnitOfWork(DataLayer);
            string userName = Environment.UserName;
            User user = unitOfWork.FindObject<User>(CriteriaOperator.Parse("UserName = ?", userName));
            if (user == null) {
                user = new User(unitOfWork);
                user.UserName = userName;
                user.Save();
            }
            // Real XAF sets SecuritySystem's current user through its security strategy at logon.
            // Here there is no logon: the user is the process's account name, and a User record is
            // created for it when none matches.
            SecuritySystem.SetUser(user.Oid, userName);
            foreach (Assembly assembly in moduleAssemblies) {
                Version version = assembly.GetName().Version;
                foreach (Type type in GetTypes(assembly)) {
                    if (!type.IsAbstract && typeof(ModuleUpdater).IsAssignableFrom(type)) {
                        ((ModuleUpdater)Activator.CreateInstance(type, unitOfWork, version)).UpdateDatabaseAfterUpdateSchema();
                    }
                }
            }
            unitOfWork.CommitChanges();
        }
        private void BuildModel() {
            Model = ModelBuilder.Build(XPDictionary);
            Schema = new Schema(null);
            foreach (ModuleBase module in modules) Schema.Merge(module.GetSchema());
            foreach (ModuleBase module in modules) module.UpdateModel(Model);
            if (File.Exists(ModelDifferencesFile)) {
                DictionaryNode diffsRoot = new DictionaryXmlReader().ReadFromFile(ModelDifferencesFile);
                if (diffsRoot != null) MergeModelDifferences(diffsRoot);
            }
        }
        private DictionaryNode GetViewNode(string kind, string id) {
            DictionaryNode views = Model.RootNode.FindChildNode("Views");
            DictionaryNode node = views == null || id == null ? null : views.FindChildNode(kind, "ID", id);
            if (node == null) throw new ArgumentException(GetViewIdNotFoundMessage(id));
            return node;
        }
        private DictionaryNode FindViewNodeByClass(string kind, Type type) {
            DictionaryNode views = Model.RootNode.FindChildNode("Views");
            for (Type current = type; current != null && views != null; current = current.BaseType) {
                DictionaryNode node = views.FindChildNode(kind, "ClassName", current.FullName);
                if (node != null) return node;
            }
            return null;
        }
        private static string GetViewIdNotFoundMessage(string id) {
            return ExceptionLocalizerTemplate<SystemExceptionResourceLocalizer, ExceptionId>.GetExceptionMessage(ExceptionId.ViewIdNotFound, id);
        }
        private static DictionaryNode FirstNavigationItem(DictionaryNode node) {
            if (node == null) return null;
            if (node.GetAttributeValue("ViewID").Length > 0) return node;
            foreach (DictionaryNode child in node.ChildNodes) {
                DictionaryNode found = FirstNavigationItem(child);
                if (found != null) return found;
            }
            return null;
        }
        private static bool IsControllerType(Type type) {
            return typeof(Controller).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters
                && type != typeof(Controller) && type != typeof(ViewController) && type != typeof(WindowController)
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
        }
        private static IEnumerable<Type> GetTypes(Assembly assembly) {
            try {
                return assembly.GetTypes();
            } catch (ReflectionTypeLoadException e) {
                return Array.FindAll(e.Types, t => t != null);
            }
        }
    }
}
