// Stand-in for DevExpress.ExpressApp.Win.Editors: WinForms property editors (text, numbers, dates, check box, drop-downs, file).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace DevExpress.ExpressApp.Win.Editors {
    // Common part: the control's changes are written to the object at once unless the editor itself is syncing.
    internal abstract class WinPropertyEditor : PropertyEditor {
        private bool syncing;
        protected WinPropertyEditor(Type objectType, DictionaryNode info) : base(objectType, info) { }

        /// <summary>
        /// This stub builds every editor on a plain System.Windows.Forms control such as TextBox,
        /// CheckBox, NumericUpDown, DateTimePicker or ComboBox. XAF's own Windows Forms property
        /// editors host DevExpress XtraEditors controls instead.
        /// </summary>
        internal Control WinControl { get { return (Control)Control; } }
        internal virtual bool FullWidth { get { return false; } }
        protected Type ValueType { get { return Nullable.GetUnderlyingType(MemberDescriptor.MemberType) ?? MemberDescriptor.MemberType; } }

        // While this editor writes (and ImmediatePostData re-reads the others) it does not re-read itself.
        protected void OnControlValueChanged() {
            if (syncing || Equals(GetControlValueCore(), PropertyValue)) return;
            syncing = true;
            try {
                WriteValue();
            } finally {
                syncing = false;
            }
        }
        protected override void ReadValueCore() {
            if (syncing) return;
            syncing = true;
            try {
                ReadControl();
            } finally {
                syncing = false;
            }
        }
        protected abstract void ReadControl();

        // The editor class for a member: collections, files, read-only values, then by value type.
        internal static PropertyEditor Create(Type objectType, DictionaryNode info, XPMemberInfo member) {
            Type type = Nullable.GetUnderlyingType(member.MemberType) ?? member.MemberType;
            if (member.IsCollection || !DisplayText.IsCellValue(type)) return new CollectionPropertyEditor(objectType, info);
            if (typeof(FileData).IsAssignableFrom(type)) return new FileDataPropertyEditor(objectType, info);
            if (member.IsReadOnly || type == typeof(string)) return new TextPropertyEditor(objectType, info);
            if (type == typeof(bool)) return new BoolPropertyEditor(objectType, info);
            if (type.IsEnum) return new EnumPropertyEditor(objectType, info);
            if (type == typeof(DateTime)) return new DatePropertyEditor(objectType, info);
            if (NumericPropertyEditor.IsNumeric(type)) return new NumericPropertyEditor(objectType, info);
            if (typeof(XPBaseObject).IsAssignableFrom(type)) return new LookupPropertyEditor(objectType, info);
            return new TextPropertyEditor(objectType, info);
        }
    }

    // Strings (multi-line over 255 characters); any other value read-only as its display text.
    internal class TextPropertyEditor : WinPropertyEditor {
        public TextPropertyEditor(Type objectType, DictionaryNode info) : base(objectType, info) { }
        internal bool Multiline { get { return ValueType == typeof(string) && (MemberDescriptor.Size > 255 || MemberDescriptor.Size < 0); } }

        protected override object CreateControlCore() {
            TextBox box = new TextBox();
            if (Multiline) {
                box.Multiline = true;
                box.ScrollBars = ScrollBars.Vertical;
                box.Height = 64;
                box.AcceptsReturn = true;
            }
            box.TextChanged += delegate { OnControlValueChanged(); };
            return box;
        }
        protected override object GetControlValueCore() {
            return WinControl.Text;
        }
        protected override void ReadControl() {
            TextBox box = (TextBox)WinControl;
            bool editable = AllowEdit && ValueType == typeof(string);
            box.ReadOnly = !editable;
            string text = editable ? (string)PropertyValue ?? string.Empty : DisplayText.Of(PropertyValue);
            if (box.Text != text) box.Text = text;
        }
    }

    internal class BoolPropertyEditor : WinPropertyEditor {
        public BoolPropertyEditor(Type objectType, DictionaryNode info) : base(objectType, info) { }
        protected override object CreateControlCore() {
            CheckBox box = new CheckBox();
            box.CheckedChanged += delegate { OnControlValueChanged(); };
            return box;
        }
        protected override object GetControlValueCore() {
            return ((CheckBox)WinControl).Checked;
        }
        protected override void ReadControl() {
            ((CheckBox)WinControl).Checked = PropertyValue is bool && (bool)PropertyValue;
            WinControl.Enabled = AllowEdit;
        }
    }

    internal class NumericPropertyEditor : WinPropertyEditor {
        private object lastRead;
        public NumericPropertyEditor(Type objectType, DictionaryNode info) : base(objectType, info) { }
        internal static bool IsNumeric(Type type) {
            switch (Type.GetTypeCode(type)) {
                case TypeCode.Byte: case TypeCode.SByte: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Int32:
                case TypeCode.UInt32: case TypeCode.Int64: case TypeCode.UInt64: case TypeCode.Single: case TypeCode.Double:
                case TypeCode.Decimal: return true;
                default: return false;
            }
        }
        private bool Fractional { get { TypeCode code = Type.GetTypeCode(ValueType); return code == TypeCode.Single || code == TypeCode.Double || code == TypeCode.Decimal; } }

        protected override object CreateControlCore() {
            NumericUpDown box = new NumericUpDown();
            box.Minimum = decimal.MinValue;
            box.Maximum = decimal.MaxValue;
            box.DecimalPlaces = Fractional ? 2 : 0;
            box.ValueChanged += delegate { OnControlValueChanged(); };
            // Typed text counts at once: the box itself takes it only when it validates, which a tool bar click does not do.
            box.TextChanged += delegate { OnControlValueChanged(); };
            return box;
        }
        protected override object GetControlValueCore() {
            // Text that does not parse or fit the member's type leaves the object as it was last read (the box's Value would refill the text).
            decimal typed;
            if (!decimal.TryParse(WinControl.Text, out typed)) return lastRead;
            try {
                return Convert.ChangeType(typed, ValueType);
            } catch (OverflowException) {
                return lastRead;
            }
        }
        protected override void ReadControl() {
            object value = lastRead = PropertyValue;
            ((NumericUpDown)WinControl).Value = value == null ? 0 : Convert.ToDecimal(value);
            WinControl.Enabled = AllowEdit;
        }
    }

    // Unchecked means no date (null, or DateTime.MinValue for a plain DateTime).
    internal class DatePropertyEditor : WinPropertyEditor {
        public DatePropertyEditor(Type objectType, DictionaryNode info) : base(objectType, info) { }
        protected override object CreateControlCore() {
            DateTimePicker picker = new DateTimePicker();
            picker.Format = DateTimePickerFormat.Short;
            picker.ShowCheckBox = true;
            picker.ValueChanged += delegate { OnControlValueChanged(); };
            // Mono raises no ValueChanged when the box is ticked (by a click or the space key).
            picker.MouseDown += delegate { OnControlValueChanged(); };
            picker.KeyPress += delegate { OnControlValueChanged(); };
            return picker;
        }
        protected override object GetControlValueCore() {
            DateTimePicker picker = (DateTimePicker)WinControl;
            if (picker.Checked) return picker.Value.Date;
            return ValueType == MemberDescriptor.MemberType ? (object)DateTime.MinValue : null;
        }
        protected override void ReadControl() {
            DateTimePicker picker = (DateTimePicker)WinControl;
            object value = PropertyValue;
            bool hasDate = value is DateTime && (DateTime)value != DateTime.MinValue;
            if (hasDate) picker.Value = (DateTime)value;
            picker.Checked = hasDate;
            picker.Enabled = AllowEdit;
        }
    }

    // An item of a drop-down: a value with the text it reads as.
    internal class ChoiceItem {
        public readonly object Value;
        private readonly string text;
        public ChoiceItem(object value, string text) { Value = value; this.text = text; }
        public override string ToString() { return text; }
    }

    internal abstract class ChoicePropertyEditor : WinPropertyEditor {
        protected ChoicePropertyEditor(Type objectType, DictionaryNode info) : base(objectType, info) { }
        protected ComboBox Box { get { return (ComboBox)WinControl; } }
        internal IList<object> Choices {
            get {
                List<object> result = new List<object>();
                foreach (ChoiceItem item in Box.Items) result.Add(item.Value);
                return result;
            }
        }
        protected abstract IEnumerable GetChoices();
        protected virtual bool AllowNone { get { return false; } }

        protected override object CreateControlCore() {
            ComboBox box = new ComboBox();
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.SelectedIndexChanged += delegate { OnControlValueChanged(); };
            return box;
        }
        protected override object GetControlValueCore() {
            ChoiceItem item = Box.SelectedItem as ChoiceItem;
            return item == null ? null : item.Value;
        }
        protected override void ReadControl() {
            object value = PropertyValue;
            Box.BeginUpdate();
            Box.Items.Clear();
            if (AllowNone) Box.Items.Add(new ChoiceItem(null, string.Empty));
            bool found = value == null;
            foreach (object choice in GetChoices()) {
                Box.Items.Add(new ChoiceItem(choice, DisplayText.Of(choice)));
                found |= Equals(choice, value);
            }
            if (!found) Box.Items.Add(new ChoiceItem(value, DisplayText.Of(value)));
            Box.EndUpdate();
            Box.SelectedIndex = -1;
            Select(value);
            Box.Enabled = AllowEdit;
        }
        internal void Select(object value) {
            foreach (ChoiceItem item in Box.Items) {
                if (Equals(item.Value, value)) {
                    Box.SelectedItem = item;
                    return;
                }
            }
        }
    }

    internal class EnumPropertyEditor : ChoicePropertyEditor {
        public EnumPropertyEditor(Type objectType, DictionaryNode info) : base(objectType, info) { }
        protected override IEnumerable GetChoices() {
            return Enum.GetValues(ValueType);
        }
    }

    // A reference: its choices come from the DataSourceProperty member (any visibility) or all objects of the type.
    internal class LookupPropertyEditor : ChoicePropertyEditor {
        private XPCollection all;
        public LookupPropertyEditor(Type objectType, DictionaryNode info) : base(objectType, info) { }
        protected override bool AllowNone { get { return true; } }

        protected override object CreateControlCore() {
            ComboBox box = (ComboBox)base.CreateControlCore();
            box.DropDown += delegate {
                if (all != null) all.Reload();
                ReadValue();
            };
            return box;
        }
        protected override IEnumerable GetChoices() {
            XPBaseObject owner = CurrentObject as XPBaseObject;
            if (owner == null) return new object[0];
            DataSourcePropertyAttribute dataSource = (DataSourcePropertyAttribute)MemberDescriptor.FindAttributeInfo(typeof(DataSourcePropertyAttribute));
            if (dataSource != null) {
                XPMemberInfo member = owner.ClassInfo.FindMember(dataSource.DataSourceProperty);
                IEnumerable list = member == null ? null : member.GetValue(owner) as IEnumerable;
                return list ?? new object[0];
            }
            if (all == null || all.Session != owner.Session) all = new XPCollection(owner.Session, ValueType);
            return all;
        }
    }

    // A FileData reference: attach a file from disk, save it back out, or clear it.
    internal class FileDataPropertyEditor : WinPropertyEditor {
        private TextBox nameBox;
        private FileData value;
        public FileDataPropertyEditor(Type objectType, DictionaryNode info) : base(objectType, info) { }

        protected override object CreateControlCore() {
            TableLayoutPanel panel = new TableLayoutPanel();
            panel.ColumnCount = 4;
            panel.RowCount = 1;
            panel.Height = 30;
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            nameBox = new TextBox();
            nameBox.ReadOnly = true;
            nameBox.Dock = DockStyle.Fill;
            panel.Controls.Add(nameBox, 0, 0);
            AddButton(panel, "Attach...", 1, delegate {
                using (OpenFileDialog dialog = new OpenFileDialog()) {
                    if (dialog.ShowDialog() == DialogResult.OK) AttachFile(dialog.FileName);
                }
            });
            AddButton(panel, "Save As...", 2, delegate {
                if (value == null || value.Content == null) return;
                using (SaveFileDialog dialog = new SaveFileDialog()) {
                    dialog.FileName = value.FileName;
                    if (dialog.ShowDialog() == DialogResult.OK) SaveFile(dialog.FileName);
                }
            });
            AddButton(panel, "Clear", 3, delegate { value = null; OnControlValueChanged(); ReadValue(); });
            return panel;
        }
        private static void AddButton(TableLayoutPanel panel, string text, int column, EventHandler click) {
            Button button = new Button();
            button.Text = text;
            button.AutoSize = true;
            button.Click += click;
            panel.Controls.Add(button, column, 0);
        }

        // Reads the file into the member's FileData (created in the object's session when there is none).
        internal void AttachFile(string path) {
            XPBaseObject owner = (XPBaseObject)CurrentObject;
            if (value == null) value = (FileData)owner.Session.GetClassInfo(ValueType).CreateNewObject(owner.Session);
            value.FileName = Path.GetFileName(path);
            value.Content = File.ReadAllBytes(path);
            OnControlValueChanged();
            ReadValue();
        }
        internal void SaveFile(string path) {
            File.WriteAllBytes(path, value.Content ?? new byte[0]);
        }
        protected override object GetControlValueCore() {
            return value;
        }
        protected override void ReadControl() {
            value = PropertyValue as FileData;
            nameBox.Text = value == null ? string.Empty : string.Format("{0} ({1} bytes)", value.FileName, value.Content == null ? 0 : value.Content.Length);
            foreach (Control control in WinControl.Controls) if (control is Button) control.Enabled = AllowEdit || control.Text == "Save As...";
        }
    }
}
