// Stand-in for DevExpress XtraReports / XAF Reports: plain XML layouts (data type, grouping, columns), grouped rendering, preview and printing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Reports;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.XtraEditors;

namespace DevExpress.XtraReports.UI {
    // Layout: <Report DataType="full class name" GroupBy="member path" Columns="path;path;..." />
    public class XtraReport {
        internal string DataTypeName { get; set; }
        internal string GroupBy { get; set; }
        internal List<string> Columns { get; } = new List<string>();

        // A null stream (missing resource) leaves the layout empty.
        public void LoadLayout(Stream stream) {
            if (stream == null) return;
            using (StreamReader reader = new StreamReader(stream)) LoadLayoutText(reader.ReadToEnd());
        }

        internal void LoadLayoutText(string text) {
            DataTypeName = GroupBy = null;
            Columns.Clear();
            if (string.IsNullOrWhiteSpace(text)) return;
            XElement root = XElement.Parse(text);
            if (root.Name.LocalName != "Report") throw new XmlException("A report layout must be a <Report> element, not <" + root.Name.LocalName + ">.");
            DataTypeName = Attr(root, "DataType");
            GroupBy = Attr(root, "GroupBy");
            Columns.AddRange((Attr(root, "Columns") ?? "").Split(';').Select(c => c.Trim()).Where(c => c.Length > 0));
        }

        internal string SaveLayoutText() {
            if (DataTypeName == null) return null;
            return new XElement("Report", new XAttribute("DataType", DataTypeName), new XAttribute("GroupBy", GroupBy ?? ""),
                new XAttribute("Columns", string.Join(";", Columns))).ToString(SaveOptions.DisableFormatting);
        }

        static string Attr(XElement element, string name) {
            XAttribute attribute = element.Attribute(name);
            return attribute == null || attribute.Value.Trim().Length == 0 ? null : attribute.Value.Trim();
        }
    }
}

namespace DevExpress.ExpressApp.Reports {
    using DevExpress.XtraReports.UI;

    internal class ReportGroup {
        internal string Key { get; set; }
        internal List<string[]> Rows { get; } = new List<string[]>();
    }

    public class XafReport : XtraReport {
        public string ReportName { get; set; }
        public ObjectSpace ObjectSpace { get; set; }

        internal XPClassInfo DataClass {
            get {
                if (DataTypeName == null) throw new InvalidOperationException("The report '" + ReportName + "' has no layout.");
                XPClassInfo found = ObjectSpace.Session.Dictionary.Classes.FirstOrDefault(c => c.FullName == DataTypeName);
                if (found == null) throw new InvalidOperationException("The report '" + ReportName + "' names an unknown business class '" + DataTypeName + "'.");
                return found;
            }
        }

        internal static string Caption(string path) {
            return Regex.Replace(path.Replace('.', ' '), "(?<=[a-z])(?=[A-Z])", " ");
        }

        // The objects of the data type, grouped by the GroupBy member's text (groups and rows in ascending order).
        internal List<ReportGroup> CreateDocument() {
            List<object> objects = ObjectSpace.Session.GetObjects(DataClass.ClassType, null).Cast<object>().ToList();
            if (Columns.Count > 0) objects = objects.OrderBy(o => GetValue(o, Columns[0]), Comparer<object>.Create(Compare)).ToList();
            List<ReportGroup> groups = new List<ReportGroup>();
            foreach (IGrouping<string, object> group in objects.GroupBy(o => GroupBy == null ? "" : Format(GetValue(o, GroupBy)))
                .OrderBy(g => g.Key.Length == 0 ? 1 : 0).ThenBy(g => g.Key, StringComparer.CurrentCultureIgnoreCase)) {
                ReportGroup reportGroup = new ReportGroup { Key = group.Key };
                foreach (object obj in group) reportGroup.Rows.Add(Columns.Select(c => Format(GetValue(obj, c))).ToArray());
                groups.Add(reportGroup);
            }
            return groups;
        }

        // Walks a dotted member path through the business classes; an unknown member is an error.
        internal object GetValue(object target, string path) {
            foreach (string part in path.Split('.')) {
                if (target == null) return null;
                XPClassInfo classInfo = ObjectSpace.Session.GetClassInfo(target);
                XPMemberInfo member = classInfo == null ? null : classInfo.FindMember(part);
                if (member == null) throw new InvalidOperationException("The report '" + ReportName + "': " + target.GetType().Name + " has no member '" + part + "'.");
                target = member.GetValue(target);
            }
            return target;
        }

        static int Compare(object a, object b) {
            if (a == null || b == null) return a == null ? (b == null ? 0 : 1) : -1;
            if (a.GetType() == b.GetType() && a is IComparable && !(a is XPBaseObject)) return ((IComparable)a).CompareTo(b);
            return string.Compare(Format(a), Format(b), StringComparison.CurrentCultureIgnoreCase);
        }

        internal static string Format(object value) {
            if (value == null || value is DBNull) return "";
            if (value is DateTime) return (DateTime)value == DateTime.MinValue ? "" : ((DateTime)value).ToShortDateString();
            if (value is bool) return (bool)value ? "Yes" : "No";
            if (value is decimal) return ((decimal)value).ToString("N2", CultureInfo.CurrentCulture);
            if (value is IFormattable) return ((IFormattable)value).ToString(null, CultureInfo.CurrentCulture);
            XPBaseObject obj = value as XPBaseObject;
            if (obj != null && obj.ClassInfo.DefaultMember != null) return Format(obj.ClassInfo.DefaultMember.GetValue(obj));
            return value.ToString();
        }

        internal void ShowPreview(IWin32Window owner) {
            List<ReportGroup> groups = CreateDocument();
            using (PrintPreviewForm form = new PrintPreviewForm(ReportName, Columns.Count > 5, new ReportPainter(this, groups).PrintPage)) {
                form.ShowDialog(owner);
            }
        }
    }

    // Lays the groups out as lines (group header, rows) and paints them page by page, column headers on each page.
    internal class ReportPainter {
        readonly XafReport report;
        readonly List<KeyValuePair<bool, string[]>> lines = new List<KeyValuePair<bool, string[]>>();

        internal ReportPainter(XafReport report, List<ReportGroup> groups) {
            this.report = report;
            foreach (ReportGroup group in groups) {
                if (report.GroupBy != null) lines.Add(new KeyValuePair<bool, string[]>(true, new[] {
                    XafReport.Caption(report.GroupBy) + ": " + (group.Key.Length == 0 ? "(none)" : group.Key) + "  (" + group.Rows.Count + ")" }));
                foreach (string[] row in group.Rows) lines.Add(new KeyValuePair<bool, string[]>(false, row));
            }
        }

        internal bool PrintPage(Graphics g, Rectangle bounds, int page) {
            using (Font titleFont = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold))
            using (Font font = new Font(FontFamily.GenericSansSerif, 9f))
            using (Font bold = new Font(font, FontStyle.Bold))
            using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap) { Trimming = StringTrimming.EllipsisCharacter }) {
                float y = bounds.Top;
                g.DrawString(report.ReportName, titleFont, Brushes.Black, bounds.Left, y);
                y += titleFont.GetHeight(g) + 10;
                float lineHeight = font.GetHeight(g) + 6;
                int perPage = Math.Max(1, (int)((bounds.Bottom - y - 2 * lineHeight) / lineHeight));
                int pageCount = Math.Max(1, (lines.Count + perPage - 1) / perPage);
                string[] headers = report.Columns.Select(XafReport.Caption).ToArray();
                float[] widths = ColumnWidths(headers, bounds.Width);
                DrawRow(g, headers, widths, bounds.Left + 12, y, lineHeight, bold, format);
                y += lineHeight;
                g.DrawLine(Pens.Black, bounds.Left, y - 2, bounds.Right, y - 2);
                if (lines.Count == 0) g.DrawString("There are no records.", font, Brushes.Gray, bounds.Left, y + 4);
                foreach (KeyValuePair<bool, string[]> line in lines.Skip(page * perPage).Take(perPage)) {
                    if (line.Key) {
                        g.FillRectangle(Brushes.Gainsboro, bounds.Left, y + 1, bounds.Width, lineHeight - 2);
                        g.DrawString(line.Value[0], bold, Brushes.Black, new RectangleF(bounds.Left + 2, y + 3, bounds.Width, lineHeight), format);
                    } else {
                        DrawRow(g, line.Value, widths, bounds.Left + 12, y, lineHeight, font, format);
                    }
                    y += lineHeight;
                }
                g.DrawString("Page " + (page + 1) + " of " + pageCount, font, Brushes.Black, bounds.Right - 90, bounds.Bottom - lineHeight);
                return page + 1 < pageCount;
            }
        }

        float[] ColumnWidths(string[] headers, float total) {
            float[] weights = headers.Select((h, i) => (float)Math.Min(40, Math.Max(h.Length,
                lines.Where(l => !l.Key).Select(l => l.Value[i].Length).DefaultIfEmpty(0).Max())) + 2).ToArray();
            float sum = weights.Sum();
            return weights.Select(w => (total - 12) * w / sum).ToArray();
        }

        static void DrawRow(Graphics g, string[] cells, float[] widths, float x, float y, float height, Font font, StringFormat format) {
            for (int i = 0; i < cells.Length; i++) {
                g.DrawString(cells[i], font, Brushes.Black, new RectangleF(x, y + 3, widths[i] - 4, height), format);
                x += widths[i];
            }
        }
    }

    // The Reports list's Preview action: shows the selected report's objects, grouped and in columns, in a printable window.
    internal class ReportPreviewController : ViewController {
        readonly SimpleAction previewAction;

        public ReportPreviewController() {
            TargetViewType = ViewType.ListView;
            Container container = new Container();
            previewAction = new SimpleAction(container) { Id = "ShowReportPreview", Caption = "Preview Report", Category = "Reports", ImageName = "MenuBar_PrintPreview" };
            previewAction.Execute += delegate { Preview(View.CurrentObject as ReportData, null); };
            RegisterActions(container);
        }

        protected override void OnViewChanging(View view) {
            base.OnViewChanging(view);
            Active.SetItemValue("ObjectType", typeof(ReportData).IsAssignableFrom(view.ObjectType));
        }

        internal void Preview(ReportData reportData, IWin32Window owner) {
            if (reportData == null) {
                XtraMessageBox.Show("Select a report to preview.", "Preview Report");
                return;
            }
            try {
                reportData.LoadXtraReport(Application.CreateObjectSpace()).ShowPreview(owner);
            } catch (Exception e) when (e is InvalidOperationException || e is XmlException) {
                XtraMessageBox.Show(e.Message, "Preview Report");
            }
        }
    }
}

namespace DevExpress.Persistent.BaseImpl {
    [DefaultClassOptions]
    [NavigationItem("Reports")]
    [DefaultProperty("Name")]
    public class ReportData : BaseObject {
        string name, layout;
        public ReportData(Session session) : base(session) { }
        public string Name { get { return name; } set { SetPropertyValue("Name", ref name, value); } }
        [Size(1000)]
        public string Layout { get { return layout; } set { SetPropertyValue("Layout", ref layout, value); } }

        public void SaveXtraReport(XafReport report) {
            Name = report.ReportName;
            Layout = report.SaveLayoutText();
        }

        internal XafReport LoadXtraReport(DevExpress.ExpressApp.ObjectSpace objectSpace) {
            XafReport report = new XafReport { ReportName = Name, ObjectSpace = objectSpace };
            report.LoadLayoutText(Layout);
            return report;
        }
    }
}
