// Stand-in for DevExpress.ExpressApp.Win.SystemModule: the standard actions (New, Delete, Refresh on lists; Save on detail views).
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win.Templates;

namespace DevExpress.ExpressApp.Win.SystemModule {
    internal class WinListViewController : ViewController {
        private readonly Container components = new Container();
        internal readonly SimpleAction NewAction, DeleteAction, RefreshAction;

        public WinListViewController() {
            TargetViewType = ViewType.ListView;
            // New is a simple action in this stub; in XAF it is the single-choice NewObjectAction
            // of NewObjectViewController.
            NewAction = CreateAction(components, "New", "ObjectsCreation", delegate { Application.ShowDetailView(null, View.ObjectType); });
            DeleteAction = CreateAction(components, "Delete", "Edit", delegate { Delete(); });
            RefreshAction = CreateAction(components, "Refresh", "View", delegate { Refresh(); });
            RegisterActions(components);
        }

        internal static SimpleAction CreateAction(IContainer container, string caption, string category, SimpleActionExecuteEventHandler execute) {
            SimpleAction action = new SimpleAction(container);
            action.Id = caption.Replace(" ", string.Empty);
            action.Caption = caption;
            action.Category = category;
            action.Execute += execute;
            return action;
        }

        private ListView ListView { get { return (ListView)View; } }

        protected override void OnActivated() {
            NewAction.Active.SetItemValue("Root", ListView.IsRoot && !View.ObjectType.IsAbstract);
            DeleteAction.Active.SetItemValue("Root", ListView.IsRoot);
            base.OnActivated();
        }

        // Deletes the selected objects after a confirmation and saves at once.
        internal void Delete() {
            List<object> selected = new List<object>();
            foreach (object obj in View.SelectedObjects) selected.Add(obj);
            if (selected.Count == 0) return;
            string question = string.Format("Delete {0} selected object(s)?", selected.Count);
            if (WinApplication.Ask(question, MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            foreach (object obj in selected) ObjectSpace.Delete(obj);
            ObjectSpace.CommitChanges();
            ListView.CollectionSource.Reload();
        }

        internal void Refresh() {
            WinApplication application = Application as WinApplication;
            if (application != null && Application.MainWindow != null && Application.MainWindow.View == View) application.RefreshMainView();
            else ListView.CollectionSource.Reload();
        }
    }

    internal class WinDetailViewController : ViewController {
        private readonly Container components = new Container();
        internal readonly SimpleAction SaveAction, SaveAndCloseAction;

        public WinDetailViewController() {
            TargetViewType = ViewType.DetailView;
            SaveAction = WinListViewController.CreateAction(components, "Save", "Save", delegate { WinApplication.TrySave(View); });
            SaveAndCloseAction = WinListViewController.CreateAction(components, "Save and Close", "Save", delegate { SaveAndClose(); });
            RegisterActions(components);
        }

        // Save belongs to a view's own window; a popup commits through its OK button, a nested window with its parent.
        protected override void OnActivated() {
            Window window = Frame as Window;
            bool ownWindow = window != null && window.PopupAction == null && !window.IsNested;
            SaveAction.Active.SetItemValue("OwnWindow", ownWindow);
            SaveAndCloseAction.Active.SetItemValue("OwnWindow", ownWindow && !window.IsMain);
            base.OnActivated();
        }

        private void SaveAndClose() {
            if (!WinApplication.TrySave(View)) return;
            Form form = ((Window)Frame).Template as Form;
            if (form != null) form.Close();
        }
    }
}
