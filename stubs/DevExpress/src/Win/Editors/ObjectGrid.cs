// Stand-in for DevExpress.ExpressApp.Win.Editors: read-only grid and tree of business objects (list views, nested lists).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Persistent.Base.General;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace DevExpress.ExpressApp.Win.Editors {
    internal class GridColumnInfo {
        public readonly string PropertyName, Caption;
        public GridColumnInfo(string propertyName, string caption) { PropertyName = propertyName; Caption = caption; }
    }

    // Shows a list's objects one per row (cells are display texts); refills when the list changes.
    internal class ObjectGrid : DataGridView {
        private IEnumerable list;
        private bool filling;
        internal event EventHandler ItemSelectionChanged;
        internal event EventHandler ItemOpened;

        /// <summary>
        /// A read-only Windows Forms DataGridView with whole-row selection takes the place of the
        /// DevExpress XtraGrid used by list views. It has no in-place editing, grouping or filter
        /// row.
        /// </summary>
        public ObjectGrid() {
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            AllowUserToResizeRows = false;
            RowHeadersVisible = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            BackgroundColor = Color.White;
            Dock = DockStyle.Fill;
        }

        internal void SetColumns(IList<GridColumnInfo> columns) {
            Columns.Clear();
            foreach (GridColumnInfo info in columns) {
                DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                column.Name = info.PropertyName;
                column.HeaderText = info.Caption;
                column.Width = 130;
                // Cells hold display text, so a header click sorts rows as strings: "10" comes
                // before "9", and a date shown as 10/2 before one shown as 2/3. The DevExpress
                // grid sorts by the underlying values instead.
                column.SortMode = DataGridViewColumnSortMode.Automatic;
                Columns.Add(column);
            }
            Fill();
        }

        internal void SetList(IEnumerable value) {
            IBindingList old = list as IBindingList;
            if (old != null) old.ListChanged -= OnListChanged;
            list = value;
            IBindingList bindingList = list as IBindingList;
            if (bindingList != null) bindingList.ListChanged += OnListChanged;
            Fill();
        }

        internal IList<object> SelectedItems {
            get {
                List<object> result = new List<object>();
                foreach (DataGridViewRow row in Rows) if (row.Selected && row.Tag != null) result.Add(row.Tag);
                return result;
            }
        }

        internal void Select(object item) {
            foreach (DataGridViewRow row in Rows) row.Selected = row.Tag == item;
        }

        // Rebuilds the rows, keeping the selected objects selected.
        internal void Fill() {
            IList<object> selected = SelectedItems;
            filling = true;
            try {
                Rows.Clear();
                if (list == null || Columns.Count == 0) return;
                foreach (object item in list) {
                    object[] cells = new object[Columns.Count];
                    for (int i = 0; i < cells.Length; i++) cells[i] = CellText(item, i);
                    int index = Rows.Add(cells);
                    Rows[index].Tag = item;
                    Rows[index].Selected = selected.Contains(item);
                }
                FitColumns();
            } finally {
                filling = false;
            }
            OnItemSelectionChanged();
        }

        private string CellText(object item, int column) {
            return DisplayText.Of(GetMemberValue(item, Columns[column].Name));
        }

        // Each column as wide as its header and its first rows' texts, within limits.
        private void FitColumns() {
            foreach (DataGridViewColumn column in Columns) {
                int width = TextRenderer.MeasureText(column.HeaderText, Font).Width;
                for (int i = 0; i < Rows.Count && i < 200; i++) {
                    width = Math.Max(width, TextRenderer.MeasureText((string)Rows[i].Cells[column.Index].Value ?? string.Empty, Font).Width);
                }
                column.Width = Math.Max(60, Math.Min(320, width + 16));
            }
        }

        // A dotted member path read through the XPO metadata (any visibility) or the component model.
        internal static object GetMemberValue(object obj, string path) {
            foreach (string name in path.Split('.')) {
                if (obj == null) return null;
                XPBaseObject persistent = obj as XPBaseObject;
                XPMemberInfo member = persistent == null ? null : persistent.ClassInfo.FindMember(name);
                if (member != null) {
                    obj = member.GetValue(obj);
                } else {
                    PropertyDescriptor property = TypeDescriptor.GetProperties(obj)[name];
                    obj = property == null ? null : property.GetValue(obj);
                }
            }
            return obj;
        }

        internal static IList<GridColumnInfo> DefaultColumns(XafApplication application, Type type) {
            List<GridColumnInfo> result = new List<GridColumnInfo>();
            string viewId = application == null ? null : application.FindListViewId(type);
            if (viewId != null) {
                DictionaryNode node = application.Model.RootNode.GetChildNode("Views").FindChildNode("ListView", "ID", viewId);
                return ColumnsOf(application, application.GetListViewColumns(node), type);
            }
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(type)) {
                if (property.IsBrowsable && DisplayText.IsCellValue(property.PropertyType)) {
                    result.Add(new GridColumnInfo(property.Name, ModelBuilder.SplitName(property.Name)));
                }
            }
            return result;
        }

        internal static IList<GridColumnInfo> ColumnsOf(XafApplication application, IEnumerable<DictionaryNode> columns, Type type) {
            List<GridColumnInfo> result = new List<GridColumnInfo>();
            XPClassInfo classInfo = application.XPDictionary.GetClassInfo(type);
            foreach (DictionaryNode column in columns) {
                string name = column.GetAttributeValue("PropertyName");
                XPMemberInfo member = classInfo == null ? null : classInfo.FindMember(name);
                if (member != null && !DisplayText.IsCellValue(member.MemberType)) continue;
                string caption = column.GetAttributeValue("Caption");
                result.Add(new GridColumnInfo(name, caption.Length > 0 ? caption : name));
            }
            return result;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e) {
            if (IsDisposed) return;
            if (e.ListChangedType == ListChangedType.ItemChanged && e.NewIndex >= 0 && e.NewIndex < Rows.Count) {
                object item = Rows[e.NewIndex].Tag;
                for (int i = 0; i < Columns.Count; i++) Rows[e.NewIndex].Cells[i].Value = CellText(item, i);
            } else {
                Fill();
            }
        }

        private void OnItemSelectionChanged() {
            if (ItemSelectionChanged != null) ItemSelectionChanged(this, EventArgs.Empty);
        }

        protected override void OnSelectionChanged(EventArgs e) {
            base.OnSelectionChanged(e);
            if (!filling) OnItemSelectionChanged();
        }

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e) {
            base.OnCellDoubleClick(e);
            if (e.RowIndex >= 0 && ItemOpened != null) ItemOpened(this, EventArgs.Empty);
        }

        protected override void OnKeyDown(KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter && CurrentRow != null && ItemOpened != null) {
                e.Handled = true;
                ItemOpened(this, EventArgs.Empty);
                return;
            }
            base.OnKeyDown(e);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) SetList(null);
            base.Dispose(disposing);
        }
    }

    // Objects implementing ITreeNode: the list's roots (no parent) with their children below.
    internal class ObjectTree : TreeView {
        private IEnumerable list;
        internal event EventHandler ItemSelectionChanged;
        internal event EventHandler ItemOpened;

        /// <summary>
        /// A Windows Forms TreeView, rebuilt in full and expanded on every list change, takes the
        /// place of the XtraTreeList in which DevExpress shows ITreeNode objects.
        /// </summary>
        public ObjectTree() {
            Dock = DockStyle.Fill;
            HideSelection = false;
        }

        internal void SetList(IEnumerable value) {
            IBindingList old = list as IBindingList;
            if (old != null) old.ListChanged -= OnListChanged;
            list = value;
            IBindingList bindingList = list as IBindingList;
            if (bindingList != null) bindingList.ListChanged += OnListChanged;
            Fill();
        }

        internal object SelectedItem { get { return SelectedNode == null ? null : SelectedNode.Tag; } }

        internal void Fill() {
            BeginUpdate();
            Nodes.Clear();
            if (list != null) {
                foreach (object item in list) {
                    ITreeNode node = item as ITreeNode;
                    if (node != null && node.Parent == null) Nodes.Add(CreateNode(node, 0));
                }
            }
            ExpandAll();
            EndUpdate();
        }

        private static TreeNode CreateNode(ITreeNode node, int depth) {
            string name = node.Name;
            TreeNode treeNode = new TreeNode(string.IsNullOrEmpty(name) ? DisplayText.Of(node) : name);
            treeNode.Tag = node;
            if (node.Children != null && depth < 32) {
                foreach (object child in node.Children) {
                    ITreeNode childNode = child as ITreeNode;
                    if (childNode != null) treeNode.Nodes.Add(CreateNode(childNode, depth + 1));
                }
            }
            return treeNode;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e) {
            if (!IsDisposed) Fill();
        }

        protected override void OnAfterSelect(TreeViewEventArgs e) {
            base.OnAfterSelect(e);
            if (ItemSelectionChanged != null) ItemSelectionChanged(this, EventArgs.Empty);
        }

        protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e) {
            base.OnNodeMouseDoubleClick(e);
            SelectedNode = e.Node;
            if (ItemOpened != null) ItemOpened(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing) {
            if (disposing) SetList(null);
            base.Dispose(disposing);
        }
    }
}
