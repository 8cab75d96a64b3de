// Stand-in for DevExpress XAF: detail view items and property editors (the headless editor keeps the value in memory).
using System;
using DevExpress.Xpo.Metadata;

namespace DevExpress.ExpressApp.Editors {
    public enum ViewEditMode { View, Edit }

    public abstract class DetailViewItem {
        private object control;

        internal DetailViewItem(DictionaryNode info) {
            Info = info;
        }
        internal DictionaryNode Info { get; private set; }
        internal string Id { get { return Info.GetAttributeValue("PropertyName"); } }
        internal string Caption { get { return Info.GetCaption(Id); } }
        internal DetailView View { get; set; }
        internal object CurrentObject { get { return View == null ? null : View.CurrentObject; } }
        internal object Control { get { return control; } }

        // Creates the control once.
        internal object CreateControl() {
            if (control == null) {
                control = CreateControlCore();
                Refresh();
            }
            return control;
        }
        protected virtual object CreateControlCore() {
            return null;
        }
        public virtual void Refresh() { }
    }

    public abstract class PropertyEditor : DetailViewItem {
        protected PropertyEditor(Type objectType, DictionaryNode info) : base(info) { }

        public string PropertyName { get { return Id; } }
        public XPMemberInfo MemberDescriptor { get; internal set; }
        public object PropertyValue {
            get { return CurrentObject == null || MemberDescriptor == null ? null : MemberDescriptor.GetValue(CurrentObject); }
        }
        internal bool AllowEdit {
            get { return View != null && View.ViewEditMode == ViewEditMode.Edit && MemberDescriptor != null && !MemberDescriptor.IsReadOnly; }
        }
        internal bool ImmediatePostData {
            get { return MemberDescriptor != null && MemberDescriptor.FindAttributeInfo(typeof(DevExpress.Persistent.Base.ImmediatePostDataAttribute)) != null; }
        }

        protected override abstract object CreateControlCore();
        protected abstract object GetControlValueCore();
        protected abstract void ReadValueCore();

        // Shows the member's current value in the control (nothing to do before the control exists).
        public void ReadValue() {
            if (Control != null) ReadValueCore();
        }
        // Writes the control's value to the member; with ImmediatePostData the other editors re-read at once.
        internal void WriteValue() {
            if (Control == null || !AllowEdit || CurrentObject == null) return;
            MemberDescriptor.SetValue(CurrentObject, GetControlValueCore());
            if (View.ObjectSpace != null) View.ObjectSpace.SetModified(CurrentObject);
            if (ImmediatePostData) View.ReadValues();
        }
        public override void Refresh() {
            ReadValue();
        }
    }

    // The editor used when no UI supplies one: it is its own "control", holding in Value what it last read or was given.
    internal class PlainPropertyEditor : PropertyEditor {
        private object value;
        public PlainPropertyEditor(Type objectType, DictionaryNode info) : base(objectType, info) { }
        internal object Value {
            get { return value; }
            set { this.value = value; }
        }
        protected override object CreateControlCore() { return this; }
        protected override object GetControlValueCore() { return value; }
        protected override void ReadValueCore() { value = PropertyValue; }
    }
}
