// Stand-in for DevExpress.ExpressApp.Win.Templates: the window templates (main form, view window, popup, nested dialogs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Templates;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Win.Templates.ActionControls;
using DevExpress.XtraNavBar;

namespace DevExpress.ExpressApp.Win.Templates {
    // A window's form: the tool bar of its actions above its current view.
    internal class WindowForm : Form, IFrameTemplate {
        protected readonly Window Window;
        internal readonly ActionToolBar ToolBar;
        internal readonly Panel ViewHost = new Panel();
        internal Control ViewControl { get; private set; }
        private bool closed;

        public WindowForm(Window window) {
            Window = window;
            Size = new Size(1000, 700);
            StartPosition = FormStartPosition.CenterScreen;
            ViewHost.Dock = DockStyle.Fill;
            ToolBar = new ActionToolBar(window);
            Controls.Add(ViewHost);
            Controls.Add(ToolBar);
            window.ViewChanged += OnViewChanged;
            ShowView();
        }

        public virtual IEnumerable GetContainers() {
            return new object[] { ToolBar, ViewHost };
        }

        protected virtual string Title {
            get {
                View view = Window.View;
                if (view is DetailView && view.CurrentObject != null) {
                    string text = DisplayText.Of(view.CurrentObject);
                    return view.ObjectSpace.Session.IsNewObject(view.CurrentObject) ? "New " + view.Caption : view.Caption + " - " + text;
                }
                return view == null ? string.Empty : view.Caption;
            }
        }

        private void OnViewChanged(object sender, EventArgs e) {
            ShowView();
        }

        private void ShowView() {
            if (ViewControl != null) {
                ViewHost.Controls.Remove(ViewControl);
                ViewControl.Dispose();
                ViewControl = null;
            }
            if (Window.View != null) {
                ViewControl = ViewControls.Create(Window.View);
                ViewHost.Controls.Add(ViewControl);
            }
            Text = Title;
        }

        internal void UpdateTitle() {
            Text = Title;
        }

        protected override void OnFormClosed(FormClosedEventArgs e) {
            base.OnFormClosed(e);
            CloseWindow();
        }

        // A form disposed without closing (never shown) closes its window too.
        protected override void Dispose(bool disposing) {
            if (disposing) CloseWindow();
            base.Dispose(disposing);
        }

        protected void CloseWindow() {
            if (closed) return;
            closed = true;
            Window.ViewChanged -= OnViewChanged;
            OnClosingWindow();
        }
        protected virtual void OnClosingWindow() {
            Window.Close();
        }
    }

    // The main window: navigation bar (groups and items from the model) on the left.
    internal class MainForm : WindowForm {
        internal readonly NavBarControl NavBar = new NavBarControl();
        private bool shown;
        private XafApplication App { get { return Window.Application; } }

        public MainForm(Window window) : base(window) {
            Size = new Size(1200, 820);
            FillNavBar();
            NavBar.LinkClicked += delegate(object sender, NavBarLinkEventArgs e) {
                WinApplication.Guarded(delegate { App.ShowNavigationItem((string)e.Item.Tag); });
            };
            NavBar.Dock = DockStyle.Left;
            NavBar.Width = 220;
            Splitter splitter = new Splitter();
            splitter.Dock = DockStyle.Left;
            Controls.Add(splitter);
            Controls.Add(NavBar);
            ToolBar.SendToBack();
            window.ViewChanged += delegate { SelectCurrentItem(); };
            SelectCurrentItem();
        }

        public override IEnumerable GetContainers() {
            return new object[] { ToolBar, NavBar, ViewHost };
        }

        protected override string Title {
            get {
                string name = string.IsNullOrEmpty(App.ApplicationName) ? "XAF Application" : App.ApplicationName;
                string viewTitle = base.Title;
                return viewTitle.Length == 0 ? name : viewTitle + " - " + name;
            }
        }

        // Groups ordered by the module that holds most of their classes (the stand-in's own classes last).
        private void FillNavBar() {
            DictionaryNode navigation = App.Model.RootNode.FindChildNode("NavigationItems");
            if (navigation == null) return;
            List<Assembly> assemblies = App.Modules.Select(m => m.GetType().Assembly).Distinct().ToList();
            assemblies.Remove(typeof(XafApplication).Assembly);
            var groups = navigation.ChildNodes.Select((group, index) => new { group, index, rank = GroupRank(group, assemblies) })
                .OrderBy(g => g.rank).ThenBy(g => g.index);
            foreach (var entry in groups) {
                string caption = entry.group.GetAttributeValue("Caption");
                NavBarGroup group = NavBar.AddGroup(caption.Length > 0 ? caption : entry.group.GetAttributeValue("ID"));
                foreach (DictionaryNode item in entry.group.ChildNodes) {
                    string viewId = item.GetAttributeValue("ViewID");
                    if (viewId.Length == 0) continue;
                    string itemCaption = item.GetAttributeValue("Caption");
                    group.Items.Add(new NavBarItem(itemCaption.Length > 0 ? itemCaption : viewId, viewId));
                }
            }
        }

        private int GroupRank(DictionaryNode group, List<Assembly> assemblies) {
            Dictionary<int, int> counts = new Dictionary<int, int>();
            foreach (DictionaryNode item in group.ChildNodes) {
                DictionaryNode view = App.Model.RootNode.GetChildNode("Views").FindChildNode("ListView", "ID", item.GetAttributeValue("ViewID"));
                Type type = view == null ? null : App.GetViewObjectType(view);
                int rank = type == null || !assemblies.Contains(type.Assembly) ? int.MaxValue : assemblies.IndexOf(type.Assembly);
                int count;
                counts.TryGetValue(rank, out count);
                counts[rank] = count + 1;
            }
            return counts.Count == 0 ? int.MaxValue : counts.OrderByDescending(c => c.Value).ThenBy(c => c.Key).First().Key;
        }

        internal string FirstNavigationViewId {
            get {
                foreach (NavBarGroup group in NavBar.Groups) foreach (NavBarItem item in group.Items) return (string)item.Tag;
                return null;
            }
        }

        private void SelectCurrentItem() {
            View view = Window.View;
            if (view == null) return;
            foreach (NavBarGroup group in NavBar.Groups) {
                foreach (NavBarItem item in group.Items) {
                    if ((string)item.Tag == view.Id) {
                        NavBar.SelectedItem = item;
                        NavBar.ActiveGroup = group;
                        NavBar.Invalidate();
                    }
                }
            }
        }

        // Coming back to the main window shows the list again from the database (other windows may have saved).
        protected override void OnActivated(EventArgs e) {
            base.OnActivated(e);
            if (!shown) {
                shown = true;
                return;
            }
            ((WinApplication)App).RefreshMainView();
        }
    }

    // A view in its own window: closing with unsaved changes asks whether to save them.
    internal class ViewForm : WindowForm {
        public ViewForm(Window window) : base(window) {
            DetailViewControl detail = ViewControl as DetailViewControl;
            if (detail != null && detail.PreferredHeight > 0) {
                Size = new Size(800, Math.Min(Height, Math.Max(240, detail.PreferredHeight + ToolBar.Height + 48)));
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e) {
            base.OnFormClosing(e);
            View view = Window.View;
            if (e.Cancel || view == null || view.ObjectSpace == null || !view.ObjectSpace.IsModified) return;
            DialogResult answer = WinApplication.Ask("Do you want to save the changes?", MessageBoxButtons.YesNoCancel);
            if (answer == DialogResult.Cancel) e.Cancel = true;
            else if (answer == DialogResult.No) view.ObjectSpace.Rollback();
            else if (!WinApplication.TrySave(view)) e.Cancel = true;
        }
    }

    // A popup: the view with OK and Cancel. OK runs the action's Execute and commits; a refused commit keeps it open.
    // A nested window has no action: OK keeps the changes, Cancel (offered for new objects) leaves them to the caller.
    internal class PopupForm : WindowForm {
        internal bool Accepted { get; private set; }

        public PopupForm(Window popup, bool withCancel) : base(popup) {
            Size = new Size(820, 560);
            ToolBar.ViewActionsOnly = true;
            ToolBar.Rebuild();
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 38;
            PopupWindowShowAction action = popup.PopupAction;
            if (withCancel) {
                Button cancel = AddButton(buttons, (action == null ? null : action.CancelButtonCaption) ?? "Cancel");
                cancel.Click += delegate { Close(); };
                CancelButton = cancel;
            }
            Button ok = AddButton(buttons, (action == null ? null : action.AcceptButtonCaption) ?? "OK");
            ok.Click += delegate { Accept(); };
            AcceptButton = ok;
            Controls.Add(buttons);
            ShowInTaskbar = false;
        }

        private static Button AddButton(FlowLayoutPanel panel, string text) {
            Button button = new Button();
            button.Text = text;
            button.Width = 90;
            panel.Controls.Add(button);
            return button;
        }

        internal bool Accept() {
            try {
                Window.AcceptPopup();
            } catch (Exception e) {
                WinApplication.ShowMessage(e.Message);
                return false;
            }
            Accepted = true;
            Close();
            return true;
        }

        protected override void OnClosingWindow() {
            if (!Accepted) Window.CancelPopup();
        }
    }

    // An object of a nested list in a window of its own (its view controllers active, their actions on the tool bar),
    // edited in the parent's object space (saved with the parent).
    internal static class NestedDetailForm {
        internal static bool Show(XafApplication application, ObjectSpace objectSpace, object obj, bool isNew) {
            Window window = application.CreateWindow(false, null);
            window.IsNested = true;
            window.SetView(application.CreateDetailView(objectSpace, obj));
            using (PopupForm form = new PopupForm(window, isNew)) {
                window.SetTemplate(form);
                ShowModal(form);
                return form.Accepted;
            }
        }

        // Modal over the active form, centred on it.
        internal static DialogResult ShowModal(Form form) {
            Form owner = Form.ActiveForm;
            if (owner == null || owner == form || !owner.Visible) {
                form.StartPosition = FormStartPosition.CenterScreen;
                return form.ShowDialog();
            }
            form.StartPosition = FormStartPosition.Manual;
            form.Location = new Point(Math.Max(0, owner.Left + (owner.Width - form.Width) / 2), Math.Max(0, owner.Top + (owner.Height - form.Height) / 2));
            return form.ShowDialog(owner);
        }

        internal static FlowLayoutPanel DialogButtons(Form form, bool withCancel) {
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 38;
            if (withCancel) {
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                buttons.Controls.Add(cancel);
                form.CancelButton = cancel;
            }
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            buttons.Controls.Add(ok);
            form.AcceptButton = ok;
            return buttons;
        }
    }

    // Picks objects from a list (Link in nested lists).
    internal class ObjectPickerForm : Form {
        internal static IList<object> Pick(XafApplication application, Type type, IList<object> candidates, string title) {
            using (ObjectPickerForm form = new ObjectPickerForm()) {
                form.Text = title;
                form.Size = new Size(700, 480);
                form.ShowInTaskbar = false;
                ObjectGrid grid = new ObjectGrid();
                grid.SetColumns(ObjectGrid.DefaultColumns(application, type));
                grid.SetList(candidates);
                grid.ItemOpened += delegate { form.DialogResult = DialogResult.OK; };
                form.Controls.Add(grid);
                form.Controls.Add(NestedDetailForm.DialogButtons(form, true));
                return NestedDetailForm.ShowModal(form) == DialogResult.OK ? grid.SelectedItems : null;
            }
        }
    }
}
