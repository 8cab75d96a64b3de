/*
 * End-to-end tests of the started Windows application: the main form, navigation, detail-view
 * editors, saving and validation, dependent lookups, nested collections, deleting and file
 * attachments. WinFixture routes message and question boxes through WinApplication's static
 * handlers, so messages are recorded in a list and each question gets the fixture's Answer instead
 * of waiting for a user. Views are opened through ShowDetailView or the navigation, edited through
 * their editors' Windows controls, and saved with the detail controller's Save action. Results are
 * then read back through a fresh object space. Detail windows are closed at the end of the tests
 * that open them, and the fixture disposes any form still open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Win.SystemModule;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.Xpo;
using DevExpress.XtraNavBar;
using TMS.Module.Competency;
using TMS.Module.EmployeeProfile;
using TMS.Module.Performance.Appraisals;
using TMS.Module.Succession;
using Xunit;

namespace TMS.Tests {
    public class WinFixture : IDisposable {
        internal readonly string DatabaseFile = TempFiles.NewPath("tms-win-", ".db");
        internal readonly TMS.Win.TMSWindowsFormsApplication App;
        /// <summary>
        /// Every text given to WinApplication's message handler; the WinTests constructor, which
        /// xUnit runs before each test, clears it.
        /// </summary>
        internal readonly List<string> Messages = new List<string>();
        /// <summary>
        /// Returned for every question the application asks; the delete test changes it and sets it
        /// back to No.
        /// </summary>
        internal DialogResult Answer = DialogResult.No;

        public WinFixture() {
            WinApplication.MessageHandler = Messages.Add;
            WinApplication.QuestionHandler = delegate { return Answer; };
            App = new TMS.Win.TMSWindowsFormsApplication();
            App.ConnectionString = "Data Source=" + DatabaseFile;
            App.ModelDifferencesFile = DatabaseFile + ".xafml";
            App.RunMessageLoop = false;
            App.Setup();
            App.Start();
        }
        public void Dispose() {
            // ToList takes a copy first, since disposing a form removes it from
            // Application.OpenForms.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
            // The handlers are static and would otherwise outlive this fixture.
            WinApplication.MessageHandler = null;
            WinApplication.QuestionHandler = null;
            File.Delete(DatabaseFile);
        }
    }

    public class WinTests : IClassFixture<WinFixture> {
        private readonly WinFixture fixture;
        private readonly TMS.Win.TMSWindowsFormsApplication app;

        public WinTests(WinFixture fixture) {
            this.fixture = fixture;
            app = fixture.App;
            fixture.Messages.Clear();
        }

        private static T Editor<T>(DetailView view, string property) where T : DetailViewItem {
            // The cast throws InvalidCastException when the item is a different editor kind, which
            // fails the test.
            return (T)view.FindItem(property);
        }

        private static void Save(Window window) {
            // Single requires exactly one WinDetailViewController on the window; its Save action
            // is executed as the toolbar button would.
            window.Controllers.OfType<WinDetailViewController>().Single().SaveAction.DoExecute();
        }

        private DetailView OpenDetail(object obj, Type type, out Window window) {
            // ShowDetailView takes either an existing object with a null type, or null with the
            // type for a new object.
            window = app.ShowDetailView(obj, type);
            return (DetailView)window.View;
        }

        [Fact]
        public void MainWindowShowsTheNavigationPaneAndTheActiveActions() {
            MainForm form = app.MainForm;
            // The main form serves as the main window's template.
            Assert.Same(form, app.MainWindow.Template);
            NavBarControl navBar = form.GetContainers().OfType<NavBarControl>().Single();
            Assert.Equal(NavBarViewKind.NavigationPane, navBar.PaintStyleKind);
            Assert.All(navBar.Groups, g => Assert.Equal(NavBarGroupStyle.LargeIconsText, g.GroupStyle));
            List<string> groups = navBar.Groups.Select(g => g.Caption).ToList();
            // Competency must come first and Reports last; the other groups only need to be
            // present, in any order.
            Assert.Equal("Competency", groups[0]);
            foreach (string group in new[] { "Employees", "Performance", "Recruitment", "Background Checks", "Semantic", "Succession", "Reports" }) {
                Assert.Contains(group, groups);
            }
            Assert.Equal("Reports", groups.Last());
            List<string> buttons = form.ToolBar.Items.Cast<ToolStripItem>().Select(i => i.Text).ToList();
            // New must come before Import Data on the toolbar; IndexOf returns -1 for a missing
            // button, which fails one of the two checks.
            Assert.True(buttons.IndexOf("New") >= 0 && buttons.IndexOf("New") < buttons.IndexOf("Import Data"));
        }

        [Fact]
        public void EmployeesListShowsTheSeededPeople() {
            app.ShowNavigationItem(app.FindListViewId(typeof(Employee)));
            ObjectGrid grid = ((ListViewControl)app.MainForm.ViewControl).Grid;
            // The column index is looked up by name, so the check does not depend on column order.
            int column = grid.Columns["FullName"].Index;
            List<string> names = grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[column].Value).ToList();
            Assert.Contains("Mary Tellitson", names);
            Assert.Contains("John Nilsen", names);
        }

        [Fact]
        public void EveryNavigationItemShowsItsListAndANewObjectsDetailView() {
            foreach (NavBarGroup group in app.MainForm.NavBar.Groups) {
                foreach (NavBarItem item in group.Items) {
                    // Clicking an item opens its list in the main window; the item's Tag holds the
                    // view ID expected there.
                    app.MainForm.NavBar.ClickItem(item);
                    Assert.Empty(fixture.Messages);
                    Assert.Equal((string)item.Tag, app.MainWindow.View.Id);
                    Assert.IsType<ListViewControl>(app.MainForm.ViewControl);
                    Window window;
                    // A detail view for a new object of the list's type must open and close
                    // without any message being recorded.
                    OpenDetail(null, app.MainWindow.View.ObjectType, out window);
                    ((Form)window.Template).Close();
                    Assert.Empty(fixture.Messages);
                }
            }
        }

        [Fact]
        public void EditorsFollowTheMemberKind() {
            Window window;
            Employee mary = app.CreateObjectSpace().Session.FindObject<Employee>(CriteriaOperator.Parse("FirstName = 'Mary'"));
            DetailView view = OpenDetail(mary, null, out window);
            TextPropertyEditor fullName = Editor<TextPropertyEditor>(view, "FullName");
            // The calculated full name is shown read-only; the other members get lookup, enum,
            // date, read-only collection and multi-line text editors.
            Assert.True(((TextBox)fullName.WinControl).ReadOnly);
            Assert.Equal("Mary Tellitson", fullName.WinControl.Text);
            Assert.IsType<LookupPropertyEditor>(view.FindItem("Department"));
            Assert.IsType<EnumPropertyEditor>(view.FindItem("MaritalStatus"));
            Assert.IsType<DatePropertyEditor>(view.FindItem("Birthday"));
            Assert.False(Editor<CollectionPropertyEditor>(view, "ChangeHistory").CanChange);
            Assert.True(Editor<TextPropertyEditor>(view, "Notes").Multiline);
            ((Form)window.Template).Close();
        }

        [Fact]
        public void SaveIsRefusedNamingTheEmptyRequiredProperty() {
            Window window;
            DetailView view = OpenDetail(null, typeof(Competence), out window);
            // Saving with the required Name empty records a message that names the property.
            Save(window);
            Assert.Contains(fixture.Messages, m => m.Contains("Name"));
            // IsNewObject is still true, so the refused save committed nothing.
            Assert.True(view.ObjectSpace.Session.IsNewObject(view.CurrentObject));

            fixture.Messages.Clear();
            Editor<TextPropertyEditor>(view, "Name").WinControl.Text = "Negotiation";
            Save(window);
            Assert.Empty(fixture.Messages);
            // Once the name is typed into the editor's control, the save succeeds silently and a
            // fresh object space finds the record.
            Assert.NotNull(app.CreateObjectSpace().Session.FindObject<Competence>(CriteriaOperator.Parse("Name = 'Negotiation'")));
            ((Form)window.Template).Close();
        }

        [Fact]
        public void ImmediatePostDataReReadsTheDependentDropDown() {
            // Two regions with three sub-regions: North has N1 and N2, South has S1.
            ObjectSpace seed = app.CreateObjectSpace();
            RegionObject north = new RegionObject(seed.Session) { Region = "North" };
            RegionObject south = new RegionObject(seed.Session) { Region = "South" };
            new SubRegionObject(seed.Session) { SubRegion = "N1", RegionId = north };
            new SubRegionObject(seed.Session) { SubRegion = "N2", RegionId = north };
            new SubRegionObject(seed.Session) { SubRegion = "S1", RegionId = south };
            seed.CommitChanges();

            Window window;
            DetailView view = OpenDetail(null, typeof(EmployeeRatingByRegion), out window);
            LookupPropertyEditor region = Editor<LookupPropertyEditor>(view, "Region");
            LookupPropertyEditor subRegion = Editor<LookupPropertyEditor>(view, "SubRegion");
            // With no region chosen, the sub-region choices hold only the null entry, the empty
            // choice.
            Assert.Equal(new object[] { null }, subRegion.Choices);

            // Selecting a region posts it to the object at once and re-reads the sub-region
            // choices; null entries are skipped when comparing.
            region.Select(region.Choices.Single(c => c != null && ((RegionObject)c).Region == "North"));
            Assert.Equal("North", ((EmployeeRatingByRegion)view.CurrentObject).Region.Region);
            Assert.Equal(new[] { "N1", "N2" }, subRegion.Choices.Where(c => c != null).Select(c => ((SubRegionObject)c).SubRegion).OrderBy(s => s));

            // Switching to South narrows the choices to its single sub-region.
            region.Select(region.Choices.Single(c => c != null && ((RegionObject)c).Region == "South"));
            Assert.Equal(new[] { "S1" }, subRegion.Choices.Where(c => c != null).Select(c => ((SubRegionObject)c).SubRegion));
            ((Form)window.Template).Close();
        }

        [Fact]
        public void NestedListsLinkAndUnlinkAndTheTreeShowsNominees() {
            Window window;
            DetailView view = OpenDetail(null, typeof(Succession), out window);
            Succession succession = (Succession)view.CurrentObject;
            succession.Name = "Chief Engineer";
            CollectionPropertyEditor nominees = Editor<CollectionPropertyEditor>(view, "SuccessionNominees");
            CollectionPropertyEditor notes = Editor<CollectionPropertyEditor>(view, "SuccessionNotes");
            SuccessionNominee kept = new SuccessionNominee(view.ObjectSpace.Session, "Kept");
            SuccessionNominee dropped = new SuccessionNominee(view.ObjectSpace.Session, "Dropped");
            SuccessionNote note = new SuccessionNote(view.ObjectSpace.Session);
            // LinkItems sets each nominee's Succession to the edited object and adds one grid row
            // per item.
            nominees.LinkItems(new object[] { kept, dropped });
            notes.LinkItems(new object[] { note });
            Assert.Same(succession, kept.Succession);
            Assert.Equal(2, nominees.Grid.Rows.Count);

            // Unlinking differs per collection: an unlinked nominee is deleted, while an unlinked
            // note stays and only loses its Succession.
            nominees.UnlinkItems(new object[] { dropped });
            notes.UnlinkItems(new object[] { note });
            Assert.True(dropped.IsDeleted);
            Assert.False(note.IsDeleted);
            Assert.Null(note.Succession);
            // A nominee already linked is not offered again as a link candidate.
            Assert.DoesNotContain(kept, nominees.LinkCandidates());
            Save(window);
            Assert.Empty(fixture.Messages);
            ((Form)window.Template).Close();

            app.ShowNavigationItem(app.FindListViewId(typeof(Succession)));
            // The Succession list is shown as a tree with nominees under their succession; after
            // the save only the kept nominee remains there.
            ObjectTree tree = ((ListViewControl)app.MainForm.ViewControl).Tree;
            TreeNode root = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Chief Engineer");
            Assert.Equal(new[] { "Kept" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void ReviewSentencesChosenInAResultOpenedFromItsAppraisalAreSavedInItsComments() {
            // Two review sentences and an appraisal holding one empty result are committed before
            // any view opens.
            ObjectSpace seed = app.CreateObjectSpace();
            string[] sentences = { "Leads the team well.", "Meets every goal." };
            foreach (string sentence in sentences) new ReviewSentence(seed.Session) { Sentence = sentence };
            Appraisal appraisal = new Appraisal(seed.Session);
            AppraisalResult result = new AppraisalResult(seed.Session);
            appraisal.AppraisalResults.Add(result);
            seed.CommitChanges();

            Window window;
            DetailView view = OpenDetail(appraisal, null, out window);
            CollectionPropertyEditor results = Editor<CollectionPropertyEditor>(view, "AppraisalResults");
            // Opening the result from the appraisal's grid shows a nested popup, whose toolbar
            // button opens a second popup listing the sentences.
            WinModuleTests.WhileShown(f => f is PopupForm, () => results.OpenItem(results.Grid.Rows[0].Tag, false), nested => {
                ToolStripItem show = ((PopupForm)nested).ToolBar.Items.Cast<ToolStripItem>().Single(i => i.Text == "Show Review Sentences");
                // The second popup is told apart from the first by the f != nested check.
                WinModuleTests.WhileShown(f => f is PopupForm && f != nested, show.PerformClick, popup => {
                    foreach (DataGridViewRow row in ((ListViewControl)((PopupForm)popup).ViewControl).Grid.Rows) {
                        // Selects just the rows whose sentence is one of the two created above.
                        row.Selected = sentences.Contains(((ReviewSentence)row.Tag).Sentence);
                    }
                    // OK on the sentence popup, then OK on the result popup, before the appraisal
                    // itself is saved.
                    WinModuleTests.ClickButton(popup, "OK");
                });
                WinModuleTests.ClickButton(nested, "OK");
            });
            Save(window);
            ((Form)window.Template).Close();
            string comments = app.CreateObjectSpace().Session.GetObjectByKey<AppraisalResult>(result.Oid).Comments;
            // The comments hold one sentence per line; sorted, they match the array, which is
            // already in order.
            Assert.Equal(sentences, comments.Split(new[] { Environment.NewLine }, StringSplitOptions.None).OrderBy(s => s));
        }

        [Fact]
        public void ANumberTypedAndSavedFromTheToolBarIsStored() {
            Window window;
            DetailView view = OpenDetail(null, typeof(ReviewSentence), out window);
            // The lambda reads the view variable each time, so after view is reassigned below it
            // returns the text box inside the reopened view's numeric editor.
            Func<TextBox> rating = () => Editor<NumericPropertyEditor>(view, "Rating").WinControl.Controls.OfType<TextBox>().Single();
            rating().Text = "4";
            Save(window);
            ((Form)window.Template).Close();
            Assert.Equal(4, app.CreateObjectSpace().Session.GetObjectByKey<ReviewSentence>(((ReviewSentence)view.CurrentObject).Oid).Rating);

            // Reopened, emptied and typed into; typing a number too large for the integer field leaves it as it was.
            view = OpenDetail(app.CreateObjectSpace().Session.GetObjectByKey<ReviewSentence>(((ReviewSentence)view.CurrentObject).Oid), null, out window);
            rating().Text = "";
            // After clearing, AppendText types 9, which the first save stores.
            rating().AppendText("9");
            Save(window);
            rating().Text = "";
            // Eleven nines exceed Int32.MaxValue of 2147483647, so the second save must keep the
            // 9.
            foreach (char digit in "99999999999") rating().AppendText(digit.ToString());
            Save(window);
            ((Form)window.Template).Close();
            Assert.Equal(9, app.CreateObjectSpace().Session.GetObjectByKey<ReviewSentence>(((ReviewSentence)view.CurrentObject).Oid).Rating);
        }

        [Fact]
        public void ATickedDateIsStoredAndTheSavedViewShowsItsCreator() {
            Window window;
            DetailView view = OpenDetail(null, typeof(Appraisal), out window);
            Control date = Editor<DatePropertyEditor>(view, "AppraisalDate").WinControl;
            // OnMouseDown is protected, so it is invoked through reflection; a left click 10
            // pixels from the edge at half the height ticks the date on, which then holds today.
            typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(date, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 10, date.Height / 2, 0) });
            Save(window);
            // After saving, the CreatedBy editor shows a non-empty creator.
            Assert.NotEqual("", Editor<TextPropertyEditor>(view, "CreatedBy").WinControl.Text);
            ((Form)window.Template).Close();
            Assert.Equal(DateTime.Today, app.CreateObjectSpace().Session.GetObjectByKey<Appraisal>(((Appraisal)view.CurrentObject).Oid).AppraisalDate);
        }

        [Fact]
        public void AttachedFileIsSavedAndWrittenBackOut() {
            // Both temporary files are deleted in finally even when an assertion fails; the byte
            // 250 lies outside the ASCII range.
            string source = Path.GetTempFileName(), target = Path.GetTempFileName();
            File.WriteAllBytes(source, new byte[] { 1, 2, 3, 250 });
            try {
                Window window;
                DetailView view = OpenDetail(null, typeof(AppraisalAttachment), out window);
                Editor<FileDataPropertyEditor>(view, "File").AttachFile(source);
                Save(window);
                // The key is read before closing, so the attachment can be reloaded through a
                // fresh object space.
                object key = view.ObjectSpace.Session.GetKeyValue(view.CurrentObject);
                ((Form)window.Template).Close();

                DetailView reopened = OpenDetail(app.CreateObjectSpace().Session.GetObjectByKey<AppraisalAttachment>(key), null, out window);
                FileDataPropertyEditor file = Editor<FileDataPropertyEditor>(reopened, "File");
                // The stored file name is the source's name without its folder, and SaveFile must
                // write back the identical bytes.
                Assert.Equal(Path.GetFileName(source), ((AppraisalAttachment)reopened.CurrentObject).File.FileName);
                file.SaveFile(target);
                Assert.Equal(File.ReadAllBytes(source), File.ReadAllBytes(target));
                ((Form)window.Template).Close();
            } finally {
                File.Delete(source);
                File.Delete(target);
            }
        }

        [Fact]
        public void DeleteAsksFirstAndRemovesOnlyTheSelectedObject() {
            ObjectSpace seed = app.CreateObjectSpace();
            new Department(seed.Session) { Title = "Doomed" };
            new Department(seed.Session) { Title = "Spared" };
            seed.CommitChanges();
            app.ShowNavigationItem(app.FindListViewId(typeof(Department)));
            ObjectGrid grid = ((ListViewControl)app.MainForm.ViewControl).Grid;
            // The row is found by its Department tag, so the grid's sort order does not matter.
            grid.Select(grid.Rows.Cast<DataGridViewRow>().Select(r => r.Tag).Single(o => ((Department)o).Title == "Doomed"));
            WinListViewController controller = app.MainWindow.Controllers.OfType<WinListViewController>().Single();

            // Answering No to the delete question keeps the department; answering Yes removes it.
            fixture.Answer = DialogResult.No;
            controller.DeleteAction.DoExecute();
            Assert.NotNull(app.CreateObjectSpace().Session.FindObject<Department>(CriteriaOperator.Parse("Title = 'Doomed'")));
            fixture.Answer = DialogResult.Yes;
            controller.DeleteAction.DoExecute();
            // Put back to No so a later question does not get Yes by default.
            fixture.Answer = DialogResult.No;
            Session check = app.CreateObjectSpace().Session;
            Assert.Null(check.FindObject<Department>(CriteriaOperator.Parse("Title = 'Doomed'")));
            // The other new department remains, so only the selected row was deleted.
            Assert.NotNull(check.FindObject<Department>(CriteriaOperator.Parse("Title = 'Spared'")));
        }
    }
}
