// Stand-in for DevExpress.XtraCharts.Wizard: a plain dialog editing a chart's series (members, sorting).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.XtraCharts.Wizard {
    /// <summary>
    /// Unlike the DevExpress Chart Wizard, which steps through pages for chart type, appearance,
    /// series, diagram, titles and legend, this single dialog edits only the selected series' name,
    /// argument and value member, and point sorting, plus the diagram's Rotated flag.
    /// </summary>
    public class ChartWizard : Form {
        readonly ChartControl chart;
        readonly ComboBox seriesBox = NewCombo(), argumentBox = NewCombo(), valueBox = NewCombo(), sortingBox = NewCombo(), keyBox = NewCombo();
        readonly TextBox nameBox = new TextBox();
        readonly CheckBox rotatedBox = new CheckBox { Text = "Rotated (horizontal bars)", AutoSize = true };

        public ChartWizard(ChartControl chart) {
            this.chart = chart;
            Text = "Chart Wizard";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(380, 270);
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(table, "Series:", seriesBox);
            AddRow(table, "Name:", nameBox);
            AddRow(table, "Argument member:", argumentBox);
            AddRow(table, "Value member:", valueBox);
            AddRow(table, "Sort points:", sortingBox);
            AddRow(table, "Sort by:", keyBox);
            table.Controls.Add(rotatedBox, 1, table.RowCount++);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "Finish", DialogResult = DialogResult.OK };
            ok.Click += delegate { Apply(); };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            sortingBox.Items.AddRange(Enum.GetNames(typeof(SortingMode)));
            keyBox.Items.AddRange(Enum.GetNames(typeof(SeriesPointKey)));
            for (int i = 0; i < chart.Series.Count; i++) seriesBox.Items.Add(chart.Series[i].Name ?? ("Series " + (i + 1)));
            seriesBox.SelectedIndexChanged += delegate { LoadSeries(SelectedSeries); };
            rotatedBox.Checked = ((XYDiagram)chart.Diagram).Rotated;
            if (seriesBox.Items.Count > 0) seriesBox.SelectedIndex = 0;
        }

        internal Series SelectedSeries { get { return seriesBox.SelectedIndex < 0 ? null : chart.Series[seriesBox.SelectedIndex]; } }

        static ComboBox NewCombo() {
            return new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        }

        static void AddRow(TableLayoutPanel table, string caption, Control editor) {
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, table.RowCount);
            editor.Dock = DockStyle.Fill;
            table.Controls.Add(editor, 1, table.RowCount++);
        }

        void LoadSeries(Series series) {
            string[] members = Members(series.DataSource);
            argumentBox.Items.Clear();
            argumentBox.Items.AddRange(members);
            valueBox.Items.Clear();
            valueBox.Items.AddRange(members);
            nameBox.Text = series.Name;
            argumentBox.SelectedItem = series.ArgumentDataMember;
            valueBox.SelectedItem = series.ValueDataMembers.FirstOrDefault();
            sortingBox.SelectedItem = series.SeriesPointsSorting.ToString();
            keyBox.SelectedItem = series.SeriesPointsSortingKey.ToString();
        }

        static string[] Members(object source) {
            PropertyDescriptorCollection properties = null;
            if (source is ITypedList) {
                properties = ((ITypedList)source).GetItemProperties(null);
            } else if (source is IEnumerable) {
                object first = ((IEnumerable)source).Cast<object>().FirstOrDefault();
                if (first != null) properties = TypeDescriptor.GetProperties(first);
            }
            if (properties == null) return new string[0];
            return properties.Cast<PropertyDescriptor>()
                .Where(p => p.PropertyType == typeof(string) || p.PropertyType.IsPrimitive || p.PropertyType == typeof(decimal) || p.PropertyType == typeof(DateTime) || p.PropertyType.IsEnum)
                .Select(p => p.Name).OrderBy(n => n).ToArray();
        }

        internal void Apply() {
            Series series = SelectedSeries;
            ((XYDiagram)chart.Diagram).Rotated = rotatedBox.Checked;
            if (series != null) {
                series.Name = nameBox.Text;
                if (argumentBox.SelectedItem != null) series.ArgumentDataMember = (string)argumentBox.SelectedItem;
                if (valueBox.SelectedItem != null) {
                    series.ValueDataMembers.Clear();
                    series.ValueDataMembers.Add((string)valueBox.SelectedItem);
                }
                if (sortingBox.SelectedItem != null) series.SeriesPointsSorting = (SortingMode)Enum.Parse(typeof(SortingMode), (string)sortingBox.SelectedItem);
                if (keyBox.SelectedItem != null) series.SeriesPointsSortingKey = (SeriesPointKey)Enum.Parse(typeof(SeriesPointKey), (string)keyBox.SelectedItem);
            }
            chart.Invalidate();
        }

        // Controls exposed for tests driving the dialog.
        internal ComboBox ValueBox { get { return valueBox; } }
        internal ComboBox SortingBox { get { return sortingBox; } }
    }
}
