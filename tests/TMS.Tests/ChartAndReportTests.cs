/*
 * Drives the Windows Forms chart and the report infrastructure through one shared headless
 * application. Each chart test finds the first EmployeeRatingByRegion object and opens its detail
 * view. It asks the Employees property editor for its ChartControl, then inspects the first
 * series' points, the chart titles and the context menu. Filter and wizard tests work modal forms
 * through WinModuleTests.WhileShown: a menu click shows the form, and a callback fills it in while
 * it is open. Report tests load every stored ReportData layout, check each column and group-by
 * path against XPO metadata, and render grouped documents against the seeded employees.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Reports;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Wizard;
using DevExpress.XtraEditors;
using TMS.Module.EmployeeProfile;
using Xunit;

namespace TMS.Tests {
    /// <summary>
    /// IClassFixture makes xUnit build one HeadlessFixture for all tests in this class, so every
    /// test here works against the same application and its seeded data.
    /// </summary>
    public class ChartAndReportTests : IClassFixture<HeadlessFixture> {
        readonly HeadlessApplication app;
        public ChartAndReportTests(HeadlessFixture fixture) {
            app = fixture.App;
        }

        /// <summary>
        /// FindObject with null criteria takes the first analysis object found. The two IsType
        /// asserts fail the test if the Employees item is not the custom chart editor or its
        /// control is not a ChartControl. The analysis is returned as well, so a test can change
        /// Region or SubRegion and watch the chart follow.
        /// </summary>
        ChartControl OpenAnalysisChart(ObjectSpace os, out EmployeeRatingByRegion analysis) {
            analysis = os.Session.FindObject<EmployeeRatingByRegion>(null);
            DetailView view = app.CreateDetailView(os, analysis);
            PropertyEditor editor = Assert.IsType<TMS.Module.Win.MyChartListPropertyEditor>(view.FindItem("Employees"));
            return Assert.IsType<ChartControl>(editor.CreateControl());
        }

        /// <summary>
        /// Only the first series is read; the name/value pairs come back in the series' order,
        /// which lets tests assert sorting.
        /// </summary>
        static List<KeyValuePair<string, double>> Points(ChartControl chart) {
            return chart.Series[0].GetPoints();
        }

        [Fact]
        public void AnalysisChartShowsTheRegionsEmployeesSortedByRating() {
            ObjectSpace os = app.CreateObjectSpace();
            EmployeeRatingByRegion analysis;
            ChartControl chart = OpenAnalysisChart(os, out analysis);
            // The seeded chart holds two employees sorted ascending by rating, 5 before 10.
            Assert.Equal("Employees Rating By Region", chart.Titles[0].Text);
            Assert.Equal(new[] { "Mary Tellitson", "John Nilsen" }, Points(chart).Select(p => p.Key));
            Assert.Equal(new[] { 5.0, 10.0 }, Points(chart).Select(p => p.Value));

            // A new region with one sub-region and two employees rated 7 and 2 is committed, so
            // the chart's data source can find them.
            RegionObject johor = new RegionObject(os.Session) { Region = "Johor" };
            SubRegionObject muar = new SubRegionObject(os.Session) { SubRegion = "Muar", RegionId = johor };
            Employee ali = new Employee(os.Session) { FirstName = "Ali", LastName = "Hassan", Rating = 7, RegionId = muar };
            Employee siti = new Employee(os.Session) { FirstName = "Siti", LastName = "Aminah", Rating = 2, RegionId = muar };
            os.CommitChanges();
            // The current sub-region is kept so it can be put back at the end.
            SubRegionObject klang = analysis.SubRegion;
            // Setting Region clears SubRegion and switches the chart to the new region's
            // employees, still ascending: rating 2 before 7.
            analysis.Region = johor;
            Assert.Null(analysis.SubRegion);
            Assert.Equal(new[] { "Siti Aminah", "Ali Hassan" }, Points(chart).Select(p => p.Key));
            // Putting the old sub-region back restores the original two points, so the chart
            // follows SubRegion changes as well as Region changes.
            analysis.SubRegion = klang;
            Assert.Equal(new[] { "Mary Tellitson", "John Nilsen" }, Points(chart).Select(p => p.Key));
        }

        static ToolStripItem MenuItem(ChartControl chart, string text) {
            // Single throws if the context menu has no item with that text, or more than one.
            return chart.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == text);
        }

        // Opens the chart's filter form from its context menu, types the text and clicks Accept;
        // accept runs the click (so a test can drive a message box it raises).
        static void SpecifyFilter(ChartControl chart, string text, Action<Action> accept) {
            // The form is matched by its caption. It must hold exactly one FilterControl, whose
            // editor receives the raw text.
            WinModuleTests.WhileShown(f => f.Text == "My Filter Form", MenuItem(chart, "Specify Filter").PerformClick, form => {
                form.Controls.OfType<FilterControl>().Single().Editor.Text = text;
                accept(() => WinModuleTests.ClickButton(form, "Accept"));
            });
        }

        [Fact]
        public void SpecifiedFilterNarrowsTheChartAndBadTextOrAnUnknownFieldKeepsTheFilter() {
            EmployeeRatingByRegion analysis;
            ChartControl chart = OpenAnalysisChart(app.CreateObjectSpace(), out analysis);
            // The series' collection is kept so the test can check the filter on the data source
            // itself, not only the drawn points.
            XPBaseCollection source = (XPBaseCollection)chart.Series[0].DataSource;
            // With ratings 5 and 10, "Rating > 6" leaves only the employee rated 10.
            SpecifyFilter(chart, "Rating > 6", click => click());
            Assert.Equal(new[] { "John Nilsen" }, Points(chart).Select(p => p.Key));
            string shown = source.Filter.ToString();
            Assert.Contains("Rating", shown);
            // The second title shows the active criterion text as its only line.
            Assert.Equal(new[] { shown }, chart.Titles[1].Lines);

            // The three inputs cover an expression with no right operand, an unknown field, and an
            // unknown field hidden inside an Or. Each must raise a message containing "not valid"
            // and leave the filter, the title and the single point exactly as they were.
            foreach (string bad in new[] { "Rating >", "Salary > 3", "Rating > 0 Or Salary > 3" }) {
                string message = null;
                // The Accept click runs inside WhileShown, so the message box it raises is caught
                // and its text read before it closes.
                SpecifyFilter(chart, bad, click => WinModuleTests.WhileShown(WinModuleTests.IsMessageBox, click, box => message = WinModuleTests.MessageText(box)));
                Assert.Contains("not valid", message);
                Assert.Equal(shown, source.Filter.ToString());
                Assert.Equal(new[] { shown }, chart.Titles[1].Lines);
                Assert.Equal(new[] { "John Nilsen" }, Points(chart).Select(p => p.Key));
            }

            // Empty text removes the filter, and both employees come back.
            SpecifyFilter(chart, "", click => click());
            Assert.Equal(2, Points(chart).Count);
        }

        [Fact]
        public void WizardEditsTheSeriesSorting() {
            EmployeeRatingByRegion analysis;
            ChartControl chart = OpenAnalysisChart(app.CreateObjectSpace(), out analysis);
            // The wizard opens from the context menu. It must offer Rating as a value field and
            // start on Ascending sorting; choosing Descending and Finish reverses the points to 10
            // before 5.
            WinModuleTests.WhileShown(f => f is ChartWizard, MenuItem(chart, "Invoke Wizard").PerformClick, form => {
                ChartWizard wizard = (ChartWizard)form;
                Assert.Contains("Rating", wizard.ValueBox.Items.Cast<string>());
                Assert.Equal("Ascending", wizard.SortingBox.SelectedItem);
                wizard.SortingBox.SelectedItem = "Descending";
                WinModuleTests.ClickButton(form, "Finish");
            });
            Assert.Equal(new[] { "John Nilsen", "Mary Tellitson" }, Points(chart).Select(p => p.Key));
        }

        /// <summary>
        /// Draws the chart into a 500x300 bitmap and scans it row by row for pixels of one exact
        /// colour. A run of consecutive rows that contain the colour counts as one band, and each
        /// band's pixel width is measured on its first row. Two bands must appear, and the lower
        /// one must be about twice as wide as the upper: 10/5 = 2, allowing 1.8 to 2.2. This means
        /// the rating 5 bar is drawn on top and widths are proportional to rating.
        /// </summary>
        [Fact]
        public void RotatedReversedChartDrawsTheLowestRatingOnTopAndProportionally() {
            EmployeeRatingByRegion analysis;
            ChartControl chart = OpenAnalysisChart(app.CreateObjectSpace(), out analysis);
            List<int> bandLengths = new List<int>();
            using (Bitmap bitmap = new Bitmap(500, 300)) {
                using (Graphics g = Graphics.FromImage(bitmap)) chart.Draw(g, new Rectangle(0, 0, 500, 300));
                bool inBand = false;
                for (int y = 0; y < bitmap.Height; y++) {
                    int length = Enumerable.Range(0, bitmap.Width).Count(x => bitmap.GetPixel(x, y).ToArgb() == Color.FromArgb(79, 129, 189).ToArgb());
                    // A width is recorded only on the first row of a band; later rows of the same
                    // band are skipped until a row without the colour ends it.
                    if (length > 0 && !inBand) bandLengths.Add(length);
                    inBand = length > 0;
                }
            }
            Assert.Equal(2, bandLengths.Count);
            Assert.InRange(bandLengths[1] / (double)bandLengths[0], 1.8, 2.2);
        }

        /// <summary>
        /// The paths to check are every report column plus the group-by path.
        /// </summary>
        static IEnumerable<string> Paths(XafReport report) {
            return report.Columns.Concat(new[] { report.GroupBy });
        }

        /// <summary>
        /// Walks a dotted path one segment at a time, looking each up on the current class and then
        /// moving to the member's ReferenceType. For a non-reference member that type is null, so
        /// any further segment fails the first assert. For example, "Department.Title" finds
        /// Department on the data class and then Title on the class Department refers to. The last
        /// member found is returned.
        /// </summary>
        static XPMemberInfo Resolve(XPClassInfo classInfo, string path) {
            XPMemberInfo member = null;
            foreach (string part in path.Split('.')) {
                Assert.True(classInfo != null, path + " goes through a non-business member");
                member = classInfo.FindMember(part);
                Assert.True(member != null, classInfo.FullName + " has no member " + part);
                classInfo = member.ReferenceType;
            }
            return member;
        }

        [Fact]
        public void EveryUpdaterReportIsStoredWithALayoutOfARealBusinessClass() {
            ObjectSpace os = app.CreateObjectSpace();
            // Every stored report is checked. 28 distinct names must exist, 13 of them under the
            // "Employees - " prefix.
            List<ReportData> reports = os.Session.GetObjects(typeof(ReportData), null).Cast<ReportData>().ToList();
            Assert.Equal(28, reports.Select(r => r.Name).Distinct().Count());
            Assert.Equal(13, reports.Count(r => r.Name.StartsWith("Employees - ")));
            foreach (ReportData data in reports) {
                XafReport report = data.LoadXtraReport(os);
                XPClassInfo classInfo = report.DataClass;
                // The data class must be concrete, and the report must have at least one column.
                Assert.False(classInfo.IsAbstract, data.Name);
                Assert.NotEmpty(report.Columns);
                foreach (string path in Paths(report)) Resolve(classInfo, path);
                // 12 is the length of " Grouped By ". For "Employees - Employee Grouped By
                // Position Report" the subject becomes "Position", and the first segment of
                // GroupBy must end with it.
                int groupedBy = data.Name.IndexOf(" Grouped By ");
                if (groupedBy >= 0) {
                    string subject = data.Name.Substring(groupedBy + 12).Replace(" Report", "").Replace(" ", "");
                    Assert.EndsWith(subject, report.GroupBy.Split('.')[0]);
                }
            }
        }

        [Fact]
        public void RenderingAReportGroupsTheSeededObjects() {
            ObjectSpace os = app.CreateObjectSpace();
            // Rendering the by-position report gives groups keyed by position title. In each row,
            // the first cell is the employee's name and the second is the department.
            ReportData data = os.Session.FindObject<ReportData>(new BinaryOperator("Name", "Employees - Employee Grouped By Position Report"));
            List<ReportGroup> groups = data.LoadXtraReport(os).CreateDocument();
            Assert.Equal(new[] { "John Nilsen" }, groups.Single(g => g.Key == "Developer").Rows.Select(r => r[0]));
            Assert.Equal(new[] { "Mary Tellitson" }, groups.Single(g => g.Key == "Manager").Rows.Select(r => r[0]));
            Assert.Equal("Engineering", groups.Single(g => g.Key == "Manager").Rows[0][1]);

            ReportData byDepartment = os.Session.FindObject<ReportData>(new BinaryOperator("Name", "Employees - Employee Grouped By Department Report"));
            XafReport report = byDepartment.LoadXtraReport(os);
            // In the by-department report, the Engineering group must hold both seeded employees
            // in the asserted order.
            ReportGroup engineering = report.CreateDocument().Single(g => g.Key == "Engineering");
            Assert.Equal(new[] { "John Nilsen", "Mary Tellitson" }, engineering.Rows.Select(r => r[0]));
            // Painting the rendered document through the print preview must produce exactly one
            // page.
            Assert.Single(PrintPreviewForm.Render(false, new ReportPainter(report, report.CreateDocument()).PrintPage));
        }

        [Fact]
        public void PreviewActionShowsOnlyOnTheReportsList() {
            // The ShowReportPreview action is visible in a ReportData list view window and hidden
            // in an Employee list view window.
            Window reports = app.CreateWindow(false, app.CreateListView(app.FindListViewId(typeof(ReportData)), new CollectionSource(app.CreateObjectSpace(), typeof(ReportData)), true));
            Assert.True(reports.FindAction("ShowReportPreview").Visible);
            Window employees = app.CreateWindow(false, app.CreateListView(app.FindListViewId(typeof(Employee)), new CollectionSource(app.CreateObjectSpace(), typeof(Employee)), true));
            Assert.False(employees.FindAction("ShowReportPreview").Visible);
        }
    }
}
