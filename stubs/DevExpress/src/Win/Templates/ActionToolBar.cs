// Stand-in for DevExpress.ExpressApp.Win.Templates.ActionControls: a tool bar of a frame's visible actions, grouped by category.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp.Win.Templates.ActionControls {
    internal class ActionToolBar : ToolStrip {
        private static readonly string[] CategoryOrder = { "ObjectsCreation", "Save", "Edit", "RecordEdit", "View", "Reports", "Tools", "About" };
        private readonly Frame frame;
        private bool pending;
        // Popups show only the actions of their view's controllers.
        internal bool ViewActionsOnly;

        public ActionToolBar(Frame frame) {
            this.frame = frame;
            GripStyle = ToolStripGripStyle.Hidden;
            ImageScalingSize = new System.Drawing.Size(16, 16);
            frame.ActionsChanged += OnActionsChanged;
            frame.ViewChanged += OnActionsChanged;
            Rebuild();
        }

        // Categories in the usual order (others after, uncategorised last), actions in controller order within each.
        internal static IList<ActionBase> Ordered(IEnumerable<ActionBase> actions) {
            return actions.Select((a, i) => new { a, i }).OrderBy(x => Rank(x.a.Category)).ThenBy(x => x.i).Select(x => x.a).ToList();
        }
        private static int Rank(string category) {
            if (string.IsNullOrEmpty(category)) return CategoryOrder.Length + 1;
            int index = Array.IndexOf(CategoryOrder, category);
            return index < 0 ? CategoryOrder.Length : index;
        }

        // Rebuilt after the current click has finished (an action may change the actions while it runs).
        private void OnActionsChanged(object sender, EventArgs e) {
            if (!IsHandleCreated || IsDisposed) {
                if (!IsDisposed) Rebuild();
                return;
            }
            if (pending) return;
            pending = true;
            BeginInvoke(new MethodInvoker(delegate { pending = false; if (!IsDisposed) Rebuild(); }));
        }

        // Mono sizes new items too small when they are added under a suspended layout; PerformLayout re-measures them.
        internal void Rebuild() {
            Items.Clear();
            string category = null;
            foreach (ActionBase action in Ordered(frame.VisibleActions)) {
                if (ViewActionsOnly && !(action.Controller is ViewController)) continue;
                string current = action.Category ?? string.Empty;
                if (category != null && current != category) Items.Add(new ToolStripSeparator());
                category = current;
                Items.Add(CreateItem(action));
            }
            PerformLayout();
        }

        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            OnActionsChanged(this, e);
        }

        private static ToolStripItem CreateItem(ActionBase action) {
            string caption = string.IsNullOrEmpty(action.Caption) ? action.Id : action.Caption;
            SingleChoiceAction choice = action as SingleChoiceAction;
            if (choice != null) {
                ToolStripDropDownButton button = new ToolStripDropDownButton(caption, ImageLoader.Placeholder(16));
                foreach (ChoiceActionItem item in choice.Items) {
                    ToolStripMenuItem menuItem = new ToolStripMenuItem(item.Caption);
                    menuItem.Checked = choice.SelectedItem == item;
                    menuItem.Click += delegate { WinApplication.Guarded(delegate { choice.DoExecute(item); }); };
                    button.DropDownItems.Add(menuItem);
                }
                if (choice.SelectedItem != null) button.Text = caption + ": " + choice.SelectedItem.Caption;
                button.ToolTipText = action.ToolTip;
                return button;
            }
            ToolStripButton simple = new ToolStripButton(caption, ImageLoader.Placeholder(16));
            simple.Name = action.Id;
            simple.ToolTipText = action.ToolTip ?? caption;
            simple.Click += delegate { WinApplication.Guarded(delegate { Execute(action); }); };
            return simple;
        }

        /// <summary>
        /// Only simple and popup actions run from a button in this stub; a parametrized action's
        /// button does nothing, whereas XAF shows an editor for it.
        /// </summary>
        internal static void Execute(ActionBase action) {
            if (action is SimpleAction) ((SimpleAction)action).DoExecute();
            else if (action is PopupWindowShowAction) ((PopupWindowShowAction)action).ShowPopupWindow();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                frame.ActionsChanged -= OnActionsChanged;
                frame.ViewChanged -= OnActionsChanged;
            }
            base.Dispose(disposing);
        }
    }
}
