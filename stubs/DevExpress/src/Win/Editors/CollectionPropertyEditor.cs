// Stand-in for DevExpress.ExpressApp.Win.Editors: a collection shown as a nested grid with New / Link / Unlink.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.Win.Editors {
    internal class CollectionPropertyEditor : WinPropertyEditor {
        private ObjectGrid grid;
        private ToolStrip toolBar;
        public CollectionPropertyEditor(Type objectType, DictionaryNode info) : base(objectType, info) { }

        internal override bool FullWidth { get { return true; } }
        internal ObjectGrid Grid { get { return grid; } }
        internal XPBaseCollection Collection { get { return PropertyValue as XPBaseCollection; } }
        internal Type ElementType {
            get {
                if (MemberDescriptor.CollectionElementType != null) return MemberDescriptor.CollectionElementType;
                foreach (Type type in MemberDescriptor.MemberType.GetInterfaces()) {
                    if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(IEnumerable<>)) return type.GetGenericArguments()[0];
                }
                return typeof(object);
            }
        }
        // Only an XPO collection of an editable view can be changed (lists such as Change History stay read-only).
        internal bool CanChange { get { return View != null && View.ViewEditMode == DevExpress.ExpressApp.Editors.ViewEditMode.Edit && Collection != null; } }

        protected override object CreateControlCore() {
            Panel panel = new Panel();
            grid = new ObjectGrid();
            grid.SetColumns(ObjectGrid.DefaultColumns(View == null ? null : View.Application, ElementType));
            grid.ItemOpened += delegate { foreach (object item in grid.SelectedItems) { OpenItem(item, false); break; } };
            toolBar = new ToolStrip();
            toolBar.GripStyle = ToolStripGripStyle.Hidden;
            toolBar.Items.Add("New", null, delegate { WinApplication.Guarded(delegate { NewItem(); }); });
            toolBar.Items.Add("Link...", null, delegate { WinApplication.Guarded(LinkItems); });
            toolBar.Items.Add("Unlink", null, delegate { WinApplication.Guarded(delegate { UnlinkItems(grid.SelectedItems); }); });
            panel.Controls.Add(grid);
            panel.Controls.Add(toolBar);
            return panel;
        }
        protected override object GetControlValueCore() {
            return PropertyValue;
        }
        protected override void ReadControl() {
            grid.SetList(PropertyValue as IEnumerable);
            toolBar.Visible = CanChange;
        }

        // A new element in the view's object space, added to the collection and opened; Cancel takes it out again.
        internal object NewItem() {
            ObjectSpace objectSpace = View.ObjectSpace;
            object item = objectSpace.CreateObject(ElementType);
            Collection.Add(item);
            objectSpace.SetModified(CurrentObject);
            if (!OpenItem(item, true)) {
                Collection.Remove(item);
                objectSpace.Delete(item);
                return null;
            }
            return item;
        }

        internal bool OpenItem(object item, bool isNew) {
            bool accepted = NestedDetailForm.Show(View.Application, View.ObjectSpace, item, isNew);
            grid.Fill();
            grid.Select(item);
            return accepted;
        }

        // Objects of the element type that are not in the collection yet.
        internal IList<object> LinkCandidates() {
            List<object> result = new List<object>();
            foreach (object item in new XPCollection(View.ObjectSpace.Session, ElementType)) {
                if (!Collection.Contains(item) && item != CurrentObject) result.Add(item);
            }
            return result;
        }
        private void LinkItems() {
            IList<object> picked = ObjectPickerForm.Pick(View.Application, ElementType, LinkCandidates(), "Link " + Caption);
            if (picked != null) LinkItems(picked);
        }
        internal void LinkItems(IEnumerable<object> items) {
            foreach (object item in items) Collection.Add(item);
            View.ObjectSpace.SetModified(CurrentObject);
        }
        // Takes the objects out of the collection; an aggregated element is deleted with it.
        internal void UnlinkItems(IEnumerable<object> items) {
            foreach (object item in new List<object>(items)) {
                Collection.Remove(item);
                if (MemberDescriptor.IsAggregated) View.ObjectSpace.Delete(item);
                else View.ObjectSpace.SetModified(item);
            }
            View.ObjectSpace.SetModified(CurrentObject);
        }
    }
}
