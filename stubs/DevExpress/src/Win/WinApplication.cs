// Stand-in for DevExpress.ExpressApp.Win: the Windows Forms application (main window, view windows, popups, editors).
using System;
using System.Windows.Forms;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.Xpo.Metadata;

namespace DevExpress.ExpressApp.Win {
    public class WinApplication : XafApplication {
        // Message and question boxes go through these (tests answer them without a modal box).
        internal static Action<string> MessageHandler;
        internal static Func<string, MessageBoxButtons, DialogResult> QuestionHandler;

        public WinApplication() {
            RunMessageLoop = true;
        }

        internal bool RunMessageLoop { get; set; }
        internal MainForm MainForm { get; private set; }

        public void HandleException(Exception e) {
            Console.Error.WriteLine(e);
            ShowMessage(e.Message);
        }

        internal static void ShowMessage(string text) {
            if (MessageHandler != null) MessageHandler(text);
            else MessageBox.Show(text, "Message", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        // Runs a UI action; an exception it throws is shown as a message.
        internal static void Guarded(MethodInvoker action) {
            try {
                action();
            } catch (Exception e) {
                ShowMessage(e.Message);
            }
        }

        internal static DialogResult Ask(string text, MessageBoxButtons buttons) {
            if (QuestionHandler != null) return QuestionHandler(text, buttons);
            return MessageBox.Show(text, "Confirm", buttons, MessageBoxIcon.Question);
        }

        // Validates and commits the view's object space; a refused save is reported (naming the property) and returns false.
        // A saved detail view shows the values set while saving.
        internal static bool TrySave(View view) {
            try {
                view.ObjectSpace.CommitChanges();
            } catch (Exception e) {
                ShowMessage(e.Message);
                return false;
            }
            if (view is DetailView) ((DetailView)view).ReadValues();
            foreach (Form open in System.Windows.Forms.Application.OpenForms) {
                if (open is ViewForm) ((ViewForm)open).UpdateTitle();
            }
            return true;
        }

        // The main window shows the first navigation item of its nav bar, then runs until it closes.
        protected internal override void ShowWindow(Window window) {
            if (window.IsMain) {
                MainForm = new MainForm(window);
                string first = MainForm.FirstNavigationViewId;
                if (first != null && (window.View == null || window.View.Id != first)) ShowNavigationItem(first);
                window.SetTemplate(MainForm);
                if (RunMessageLoop) System.Windows.Forms.Application.Run(MainForm);
                return;
            }
            ViewForm form = new ViewForm(window);
            window.SetTemplate(form);
            if (window.View != null && window.View.ObjectSpace != null) window.View.ObjectSpace.Committed += delegate { RefreshMainView(); };
            if (MainForm != null && MainForm.Visible) form.Show(MainForm);
            else form.Show();
        }

        protected internal override void ShowPopupWindow(Window popup) {
            using (PopupForm form = new PopupForm(popup, true)) {
                popup.SetTemplate(form);
                NestedDetailForm.ShowModal(form);
            }
        }

        protected internal override PropertyEditor CreatePropertyEditor(Type objectType, DictionaryNode info, XPMemberInfo member) {
            return WinPropertyEditor.Create(objectType, info, member);
        }

        // Re-shows the main window's navigation item in a fresh object space (unless it has unsaved changes), keeping the selection.
        internal void RefreshMainView() {
            ListView view = MainWindow == null ? null : MainWindow.View as ListView;
            if (view == null || !view.IsRoot || view.ObjectSpace.IsModified) return;
            object[] keys = new object[view.SelectedObjects.Count];
            for (int i = 0; i < keys.Length; i++) keys[i] = view.ObjectSpace.Session.GetKeyValue(view.SelectedObjects[i]);
            DevExpress.XtraNavBar.NavBarItem link = MainForm == null ? null : MainForm.NavBar.SelectedItem;
            ListView fresh = ShowNavigationItem(link == null ? view.Id : (string)link.Tag);
            ListViewControl control = MainForm == null ? null : MainForm.ViewControl as ListViewControl;
            if (control == null || control.Grid == null || keys.Length == 0) return;
            foreach (object key in keys) {
                object item = fresh.ObjectSpace.Session.GetObjectByKey(fresh.ObjectType, key);
                if (item != null) control.Grid.Select(item);
            }
        }
    }
}
