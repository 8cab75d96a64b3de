// Stand-in for DevExpress.ExpressApp.Win.Editors: the controls of list views (grid or tree) and detail views (label + editor).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base.General;

namespace DevExpress.ExpressApp.Win.Editors {
    internal static class ViewControls {
        /// <summary>
        /// This stub shows each view as a Panel of plain Windows Forms controls. In XAF's Windows
        /// Forms platform, list views are shown by list editors built on DevExpress grid controls,
        /// and detail view items are arranged by the XtraLayout layout control.
        /// </summary>
        internal static Control Create(View view) {
            ListView listView = view as ListView;
            if (listView != null) return new ListViewControl(listView);
            return new DetailViewControl((DetailView)view);
        }
    }

    // A list view: a grid of its columns, or a tree for ITreeNode classes. Double click opens a root view's object.
    internal class ListViewControl : Panel {
        private readonly ListView view;
        internal readonly ObjectGrid Grid;
        internal readonly ObjectTree Tree;

        public ListViewControl(ListView view) {
            this.view = view;
            Dock = DockStyle.Fill;
            if (typeof(ITreeNode).IsAssignableFrom(view.ObjectType)) {
                Tree = new ObjectTree();
                Tree.ItemSelectionChanged += delegate { view.SetSelectedObjects(Tree.SelectedItem == null ? new object[0] : new[] { Tree.SelectedItem }); };
                Tree.ItemOpened += delegate { Open(Tree.SelectedItem); };
                Tree.SetList(view.CollectionSource.Collection);
                Controls.Add(Tree);
            } else {
                Grid = new ObjectGrid();
                Grid.ItemSelectionChanged += delegate { view.SetSelectedObjects(Grid.SelectedItems); };
                Grid.ItemOpened += delegate { foreach (object item in Grid.SelectedItems) { Open(item); break; } };
                // Loading may switch the view to its current variant (new columns), so columns come after it.
                IEnumerable collection = view.CollectionSource.Collection;
                Grid.SetColumns(ObjectGrid.ColumnsOf(view.Application, view.Columns, view.ObjectType));
                Grid.SetList(collection);
                Controls.Add(Grid);
                view.InfoChanged += OnInfoChanged;
            }
        }

        private void OnInfoChanged(object sender, EventArgs e) {
            Grid.SetColumns(ObjectGrid.ColumnsOf(view.Application, view.Columns, view.ObjectType));
        }

        private void Open(object item) {
            if (item == null || !view.IsRoot) return;
            WinApplication.Guarded(delegate { view.Application.ShowDetailView(item, null); });
        }

        protected override void Dispose(bool disposing) {
            if (disposing) view.InfoChanged -= OnInfoChanged;
            base.Dispose(disposing);
        }
    }

    // A detail view: a label and an editor per property; collections (and other full-width editors) in tabs below.
    internal class DetailViewControl : Panel {
        private readonly DetailView view;
        // The height the properties need when there are no tabs (0 with tabs: they take what there is).
        internal int PreferredHeight { get; private set; }

        public DetailViewControl(DetailView view) {
            this.view = view;
            Dock = DockStyle.Fill;
            Build();
            view.InfoChanged += OnInfoChanged;
        }

        private void OnInfoChanged(object sender, EventArgs e) {
            Controls.Clear();
            Build();
        }

        private void Build() {
            view.CreateControls();
            TableLayoutPanel table = new TableLayoutPanel();
            table.ColumnCount = 2;
            table.AutoSize = true;
            table.Dock = DockStyle.Top;
            table.Padding = new Padding(6);
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            TabControl tabs = new TabControl();
            tabs.Dock = DockStyle.Fill;
            foreach (DetailViewItem item in view.Items) {
                Control control = item.Control as Control;
                if (control == null) continue;
                WinPropertyEditor winEditor = item as WinPropertyEditor;
                if (winEditor == null || winEditor.FullWidth) {
                    TabPage page = new TabPage(item.Caption);
                    control.Dock = DockStyle.Fill;
                    page.Controls.Add(control);
                    tabs.TabPages.Add(page);
                    continue;
                }
                Label label = new Label();
                label.Text = item.Caption + ":";
                label.AutoSize = true;
                label.Anchor = AnchorStyles.Left;
                label.Margin = new Padding(3, 6, 3, 3);
                control.Dock = DockStyle.Fill;
                table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                table.Controls.Add(label, 0, table.RowCount);
                table.Controls.Add(control, 1, table.RowCount);
                table.RowCount++;
            }
            Panel scroll = new Panel();
            scroll.AutoScroll = true;
            scroll.Dock = DockStyle.Fill;
            scroll.Controls.Add(table);
            PreferredHeight = tabs.TabPages.Count == 0 ? table.PreferredSize.Height + 12 : 0;
            if (tabs.TabPages.Count == 0) {
                Controls.Add(scroll);
                return;
            }
            SplitContainer split = new SplitContainer();
            split.Orientation = Orientation.Horizontal;
            split.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(scroll);
            split.Panel2.Controls.Add(tabs);
            Controls.Add(split);
            bool placed = false;
            split.SizeChanged += delegate {
                if (placed || split.Height < 250) return;
                placed = true;
                split.SplitterDistance = Math.Max(100, Math.Min(table.PreferredSize.Height + 4, split.Height * 3 / 5));
            };
        }

        protected override void Dispose(bool disposing) {
            if (disposing) view.InfoChanged -= OnInfoChanged;
            base.Dispose(disposing);
        }
    }
}
