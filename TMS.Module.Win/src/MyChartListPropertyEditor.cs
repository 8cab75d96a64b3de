/*
 * Shows a collection-valued property as a horizontal bar chart. The chart is bound straight to the
 * property's XPO collection. The element class's ChartsArgumentValueAttribute supplies the
 * argument and value member names. A context menu offers the chart wizard, a filter dialog and a
 * print preview, each acting on the chart captured when the control was built. The filter dialog
 * edits the first series' collection filter and writes the filter text into the second title.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing.Printing;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Editors;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Wizard;
using DevExpress.XtraEditors;

namespace TMS.Module.Win {	
    public class MyChartListPropertyEditor : PropertyEditor {
        public MyChartListPropertyEditor(Type objectType, DictionaryNode info)
            : base(objectType, info) { }
        /// <summary>
        /// The element class must carry ChartsArgumentValueAttribute, because its Argument and
        /// Value fields are used without a null check.
        /// </summary>
        protected override object CreateControlCore() {
            ChartControl chart = new ChartControl();
            // The second title starts with no lines; ShowFilterForm fills it through Titles[1]
            // with the applied filter string.
            chart.Titles.AddRange(new ChartTitle[] {
                new ChartTitle { Text = "Employees Rating By Region"},
                new ChartTitle { Font = new System.Drawing.Font(new ChartTitle().Font.FontFamily, 8), TextColor=System.Drawing.Color.Blue, Lines = null} 
            });
            // The series is named after the edited property.
            Series series = new Series(PropertyName, DevExpress.XtraCharts.ViewType.Bar);
            // Points are ordered by their first value, from lowest to highest.
            series.SeriesPointsSortingKey = SeriesPointKey.Value_1;
            series.SeriesPointsSorting = SortingMode.Ascending;
            series.LegendPointOptions.ValueNumericOptions.Precision = 3;
            XPBaseCollection collection = (XPBaseCollection)PropertyValue;
            series.DataSource = collection;
            // Class metadata is looked up in the collection's own session for the declared element
            // type, then searched for the chart attribute.
            XPClassInfo classInfo = collection.Session.GetClassInfo(MemberDescriptor.CollectionElementType);
            ChartsArgumentValueAttribute chartsAttribute = (ChartsArgumentValueAttribute)classInfo.FindAttributeInfo(typeof(ChartsArgumentValueAttribute).Name);
            series.ArgumentDataMember = chartsAttribute.Argument;
            series.ValueDataMembers.AddRange(new string[] { chartsAttribute.Value });
            chart.Series.Add(series);
            chart.ContextMenuStrip = new ContextMenuStrip();
            chart.ContextMenuStrip.Text = "Tasks";
            ToolStripMenuItem formWizardAction = new ToolStripMenuItem("Invoke Wizard", ImageLoader.Instance.GetImageInfo("MenuBar_ShowReportDesigner").Image);
            formWizardAction.ShortcutKeys = Keys.W | Keys.Control;
            // Each handler closes over this chart instance, so every menu item acts on the control
            // it was created with.
            formWizardAction.Click += delegate(object s, EventArgs args) { ShowWizard(chart); };
            ToolStripMenuItem formFilterAction = new ToolStripMenuItem("Specify Filter", ImageLoader.Instance.GetImageInfo("MenuBar_Filter").Image);
            formFilterAction.ShortcutKeys = Keys.F | Keys.Control;
            formFilterAction.Click += delegate(object s, EventArgs args) { ShowFilterForm(chart); };
            ToolStripMenuItem printPreviewAction = new ToolStripMenuItem("Show Preview", ImageLoader.Instance.GetImageInfo("MenuBar_PrintPreview").Image);
            printPreviewAction.ShortcutKeys = Keys.P | Keys.Control;
            printPreviewAction.Click += delegate(object s, EventArgs args) { ShowPrintPreview(chart); };
            chart.ContextMenuStrip.Items.AddRange(new ToolStripMenuItem[] { formWizardAction, formFilterAction, printPreviewAction });
            // With the legend hidden, the diagram is cast to XYDiagram, which a bar series
            // produces. The bars are rotated to run horizontally, scrolling and zooming are
            // enabled, the X axis is reversed and its side margins are removed.
            chart.Legend.Visible = false;
            ((XYDiagram)chart.Diagram).Rotated = true;
            ((XYDiagram)chart.Diagram).EnableScrolling = true;
            ((XYDiagram)chart.Diagram).EnableZooming = true;
            ((XYDiagram)chart.Diagram).AxisX.Reverse = true;
            ((XYDiagram)chart.Diagram).AxisX.Range.SideMarginsEnabled = false;
            return chart;
        }
        /// <summary>
        /// Returns the bound collection unchanged; the chart never edits the property value.
        /// </summary>
        protected override object GetControlValueCore() {
            return PropertyValue;
        }
        /// <summary>
        /// Left empty because the series is bound directly to the collection and the control picks
        /// up changes without being re-read.
        /// </summary>
        protected override void ReadValueCore() {
        }
        private void ShowPrintPreview(ChartControl chart) {
            // Printing needs the XtraPrinting assembly; without it, an error is shown and no
            // preview opens.
            if (!chart.IsPrintingAvailable) {
                XtraMessageBox.Show("The 'DevExpress.XtraPrinting.v8.1.dll' is not found", "Error");
                return;
            }
            // Zoom mode scales the chart to fit the printed page.
            chart.OptionsPrint.SizeMode = DevExpress.XtraCharts.Printing.PrintSizeMode.Zoom;
            chart.ShowPrintPreview();
        }
        private void ShowWizard(ChartControl chart) {
            ChartWizard wizard = new ChartWizard(chart);
            wizard.ShowDialog();
        }
        /// <summary>
        /// Relies on series 0 being the XPBaseCollection set in CreateControlCore; both the current
        /// filter and the filter source come from it.
        /// </summary>
        private void ShowFilterForm(ChartControl chart) {
            using (XtraForm form = new XtraForm()) {
                FilterControl filter = new FilterControl();
                filter.Dock = DockStyle.Fill;
                filter.FilterCriteria = ((XPBaseCollection)chart.Series[0].DataSource).Filter;
                filter.SourceControl = chart.Series[0].DataSource;
                SimpleButton dlgButton = new SimpleButton();
                dlgButton.Text = "Accept";
                dlgButton.Dock = DockStyle.Bottom;
                dlgButton.Click += delegate(object s, EventArgs args) {
                    // The title text is set from the filter string before the filter is applied to
                    // the collection.
                    chart.Titles[1].Lines = new string[] { filter.FilterString };
                    filter.ApplyFilter();
                    form.Close();
                    Refresh();
                };
                form.Text = "My Filter Form";
                form.ShowInTaskbar = false;
                form.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                form.Controls.Add(filter);
                form.Controls.Add(dlgButton);
                // The modal dialog blocks until it is closed; the using block then disposes it.
                form.ShowDialog();
            }
        }
    }
}
