/*
 * Tests the Windows module's actions: the company and e-mail setting popups, CSV import, the
 * new-appraisal wizard, the license install form, the update check and the list view variants.
 * Modal forms are driven through WhileShown, which starts a 50 ms timer before showing the form
 * and hands the first visible fitting form to a callback. Helpers reach editors, buttons and
 * message-box text through the control tree or reflection. The fixture registers
 * FeedRequestCreator for the update address, so each update test decides what the feed returns, or
 * that the host cannot be reached, by setting a static field before running the action.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.Xpo;
using Infralution.Licensing;
using TMS.Module;
using TMS.Module.EmployeeProfile;
using TMS.Module.Performance.Appraisals;
using TMS.Module.Win;
using TMS.Win;
using Xunit;
using ListView = DevExpress.ExpressApp.ListView;

namespace TMS.Tests {
    public class WinModuleFixture : IDisposable {
        internal readonly string DatabaseFile = TempFiles.NewPath("tms-win-", ".db");
        internal readonly TMSWindowsFormsApplication App = new TMSWindowsFormsApplication();
        public WinModuleFixture() {
            App.ConnectionString = "Data Source=" + DatabaseFile;
            App.Setup();
            // Registering the prefix makes WebRequest.Create return FeedRequestCreator's requests
            // for every address under it, so the update check never touches the network.
            WebRequest.RegisterPrefix("https://updates.example/", new FeedRequestCreator());
        }
        public void Dispose() {
            File.Delete(DatabaseFile);
        }
    }

    // Serves the update feed at the controller's fixed address; a null Feed is an unreachable host.
    internal class FeedRequestCreator : IWebRequestCreate {
        /// <summary>
        /// Static and read by every request; each update test sets it before running the action.
        /// </summary>
        internal static string Feed;
        public WebRequest Create(Uri uri) { return new FeedRequest(uri); }
        private class FeedRequest : WebRequest {
            private readonly Uri uri;
            internal FeedRequest(Uri uri) { this.uri = uri; }
            public override Uri RequestUri { get { return uri; } }
            public override ICredentials Credentials { get; set; }
            public override IWebProxy Proxy { get; set; }
            public override WebResponse GetResponse() {
                // Throwing WebException, as a failed connection would, sends the action down its
                // unreachable-host branch.
                if (Feed == null) throw new WebException("No feed at " + uri);
                return new FeedResponse(Feed);
            }
        }
        private class FeedResponse : WebResponse {
            private readonly string text;
            internal FeedResponse(string text) { this.text = text; }
            /// <summary>
            /// Each call builds a new stream over the UTF-8 bytes of the feed text, so the response
            /// can be read more than once.
            /// </summary>
            public override Stream GetResponseStream() { return new MemoryStream(Encoding.UTF8.GetBytes(text)); }
            public override void Close() { }
        }
    }

    public class WinModuleTests : IClassFixture<WinModuleFixture> {
        private readonly TMSWindowsFormsApplication app;
        public WinModuleTests(WinModuleFixture fixture) {
            app = fixture.App;
        }

        private Window WindowWithList(Type type) {
            ListView view = app.CreateListView(app.FindListViewId(type), new CollectionSource(app.CreateObjectSpace(), type), true);
            return app.CreateWindow(false, view);
        }

        // Runs show(), which opens a modal form; drive gets the first visible open form that fits, then
        // the form is closed if drive left it open.
        internal static void WhileShown(Func<Form, bool> fits, Action show, Action<Form> drive) {
            // An exception from drive is caught inside the tick handler and kept here, then
            // rethrown wrapped after show returns, so it fails this test rather than escaping
            // inside the modal loop.
            Exception failure = null;
            bool shown = false;
            using (Timer timer = new Timer()) {
                timer.Interval = 50;
                timer.Tick += delegate {
                    Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && fits(f));
                    if (form == null) return;
                    // Stopped before drive runs, so later ticks cannot hand the same or another
                    // form to drive a second time while the first is still open.
                    timer.Stop();
                    shown = true;
                    try { drive(form); } catch (Exception e) { failure = e; }
                    // Closing ends the modal loop so show() returns; drive may already have closed
                    // the form through a button or a DialogResult.
                    if (!form.IsDisposed && form.Visible) form.Close();
                };
                timer.Start();
                show();
            }
            // Reached only after show returns; if no fitting form was ever seen, the test fails
            // with this message.
            Assert.True(shown, "no fitting form was shown");
            if (failure != null) throw new Exception("Driving the form failed", failure);
        }

        private static T Editor<T>(Form popup, string property) where T : Control {
            // The popup's XAF Window is read from WindowForm's non-public Window field; its detail
            // view then yields the editor control for the property.
            Window window = (Window)typeof(DevExpress.ExpressApp.Win.Templates.WindowForm).GetField("Window", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(popup);
            return (T)((DetailView)window.View).FindItem(property).Control;
        }

        internal static void ClickButton(Control root, string text) {
            // First throws if no button with exactly that text exists anywhere below root.
            Button button = AllControls(root).OfType<Button>().First(b => b.Text == text);
            button.PerformClick();
        }

        /// <summary>
        /// Depth-first, each parent before its children; root itself is not returned.
        /// </summary>
        internal static IEnumerable AllControls(Control root) {
            foreach (Control child in root.Controls) {
                yield return child;
                foreach (Control grandChild in AllControls(child)) yield return grandChild;
            }
        }

        // A message box's text, read from its form (Mono draws it; the form keeps it in a field).
        internal static string MessageText(Form box) {
            // Joins every non-null string field with '|' so a test can search the text without
            // knowing which field holds it.
            return string.Join("|", box.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(box)).Where(s => s != null));
        }

        internal static bool IsMessageBox(Form form) {
            // Compares only the runtime type's simple name.
            return form.GetType().Name == "MessageBoxForm";
        }

        [Fact]
        public void CompanyAndEmailSettingPopupsSaveOnOkAndShowTheSavedValuesNextTime() {
            Window window = WindowWithList(typeof(Employee));
            // Three runs of the company popup: OK saves a name, Cancel discards a changed name,
            // and the third opening must still show the saved one.
            SimplePopup(window, "CompanyAction", form => Editor<TextBox>(form, "Name").Text = "Bluefen Traders", true);
            SimplePopup(window, "CompanyAction", form => Editor<TextBox>(form, "Name").Text = "Dropped", false);
            SimplePopup(window, "CompanyAction", form => Assert.Equal("Bluefen Traders", Editor<TextBox>(form, "Name").Text), false);

            // Same pattern for the e-mail settings, through a text editor and a numeric editor.
            SimplePopup(window, "EmailSettingAction", form => {
                Editor<TextBox>(form, "SmtpServer").Text = "smtp.example";
                Editor<NumericUpDown>(form, "SmtpPort").Value = 587;
            }, true);
            SimplePopup(window, "EmailSettingAction", form => {
                Assert.Equal("smtp.example", Editor<TextBox>(form, "SmtpServer").Text);
                Assert.Equal(587, Editor<NumericUpDown>(form, "SmtpPort").Value);
            }, false);
            Session session = app.CreateObjectSpace().Session;
            // Each OK edited the one existing Company and EmailSetting rather than adding another.
            Assert.Single(session.GetObjects(typeof(Company), null));
            Assert.Single(session.GetObjects(typeof(EmailSetting), null));
            Assert.Equal(587, EmailSetting.GetInstance(session).SmtpPort);
        }

        private static void SimplePopup(Window window, string actionId, Action<Form> edit, bool ok) {
            PopupWindowShowAction action = (PopupWindowShowAction)window.FindAction(actionId);
            // The popup is opened by calling ShowPopupWindow on the action directly; the edit runs
            // before OK or Cancel is clicked.
            WhileShown(f => f is DevExpress.ExpressApp.Win.Templates.PopupForm, () => action.ShowPopupWindow(), form => {
                edit(form);
                ClickButton(form, ok ? "OK" : "Cancel");
            });
        }

        private static string WriteCsv(string text) {
            string path = TempFiles.NewPath("tms-import-", ".csv");
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ImportDataActionImportsTheCsvRowsIntoTheChosenClass() {
            // The second row's quoted fields hold a comma and doubled quotes, so it must read as
            // the title Sales, East and an office of 12 "B"; the import count is 2, not 3.
            string path = WriteCsv("Title,Office\r\nResearch,301\r\n\"Sales, East\",\"12 \"\"B\"\"\"\r\n");
            string message = null;
            SimpleAction action = (SimpleAction)WindowWithList(typeof(Employee)).FindAction("ImportDataAction");
            WhileShown(f => f is ImportDataForm, action.DoExecute, form => {
                ImportDataForm importForm = (ImportDataForm)form;
                importForm.SelectedClass = typeof(Department);
                importForm.FilePath = path;
                // ImportSelected uses the class and path set on the form and returns the message
                // text checked below.
                message = importForm.ImportSelected();
            });
            Assert.Equal("Imported 2 Department object(s).", message);
            Department sales = app.CreateObjectSpace().Session.FindObject<Department>(CriteriaOperator.Parse("Title == 'Sales, East'"));
            Assert.Equal("12 \"B\"", sales.Office);

            // One employee row with a lower-case department title, an enum name, a decimal and an
            // ISO date, imported by calling Import directly with the type and path.
            string employees = WriteCsv("FirstName,LastName,Department,MaritalStatus,BaseSalary,DateJoined\n" +
                "Ann,Lee,research,Married,4200.50,2020-03-01\n");
            Assert.Equal(1, new ImportDataForm(app.CreateObjectSpace()).Import(typeof(Employee), employees));
            Employee ann = app.CreateObjectSpace().Session.FindObject<Employee>(CriteriaOperator.Parse("FirstName == 'Ann' && LastName == 'Lee'"));
            // The lower-case 'research' matched the Department titled Research that the first
            // import stored.
            Assert.Equal("Research", ann.Department.Title);
            Assert.Equal(MaritalStatus.Married, ann.MaritalStatus);
            Assert.Equal(4200.50m, ann.BaseSalary);
            Assert.Equal(new DateTime(2020, 3, 1), ann.DateJoined);
        }

        /// <summary>
        /// Each row breaks the file one way: an unknown column, a department title with no match on
        /// the second data row, a value that is not a decimal, and a row with fewer values than the
        /// header. Every file names Bob on its first data row, so finding no Bob shows that rows
        /// before the fault were not stored either.
        /// </summary>
        [Theory]
        [InlineData("FirstName,Colour\nBob,Blue\n", "'Colour' names no property of Employee")]
        [InlineData("FirstName,Department\nBob,Engineering\nCarl,Nowhere\n", "no Department has Title 'Nowhere'")]
        [InlineData("FirstName,BaseSalary\nBob,lots\n", "'lots' is not a valid Decimal")]
        [InlineData("FirstName,LastName\nBob\n", "Line 2 has 1 values but the header has 2")]
        public void ImportRefusesAFileThatDoesNotFitAndImportsNothing(string csv, string expected) {
            string path = WriteCsv(csv);
            ImportDataForm form = new ImportDataForm(app.CreateObjectSpace());
            form.SelectedClass = typeof(Employee);
            form.FilePath = path;
            string message = form.ImportSelected();
            Assert.Contains(expected, message);
            Assert.Contains("nothing was imported", message);
            Assert.Null(app.CreateObjectSpace().Session.FindObject<Employee>(CriteriaOperator.Parse("FirstName == 'Bob'")));
        }

        [Fact]
        public void NewAppraisalWizardWalksThePagesAndFinishAddsTheAppraisalToTheList() {
            // The wizard action is hidden on the Employee list and visible on the Appraisal list.
            Assert.False(WindowWithList(typeof(Employee)).FindAction("NewPerfReviewWizardAction").Visible);
            Window window = WindowWithList(typeof(Appraisal));
            SimpleAction action = (SimpleAction)window.FindAction("NewPerfReviewWizardAction");
            Assert.True(action.Visible);
            XPCollection list = ((ListView)window.View).CollectionSource.Collection;
            int before = list.Count;
            WhileShown(f => f is NewAppraisalWizardForm, action.DoExecute, form => {
                NewAppraisalWizardForm wizard = (NewAppraisalWizardForm)form;
                // MoveNext refuses to leave the first page until an appraisee is chosen, and sets
                // ErrorText.
                Assert.False(wizard.MoveNext());
                Assert.Equal("Choose the employee to review.", wizard.ErrorText);
                ComboBox appraisee = (ComboBox)form.Controls.Find("appraiseeComboBox", true)[0];
                ComboBox appraiser = (ComboBox)form.Controls.Find("appraiserComboBox", true)[0];
                appraisee.SelectedItem = appraisee.Items.Cast<Employee>().First(e => e.FirstName == "Mary");
                // The same person as appraisee and appraiser is refused; a different appraiser
                // lets the wizard move on to page 1.
                appraiser.SelectedItem = appraisee.SelectedItem;
                Assert.False(wizard.MoveNext());
                appraiser.SelectedItem = appraiser.Items.Cast<Employee>().First(e => e.FirstName == "John");
                Assert.True(wizard.MoveNext());
                wizard.StartDate = new DateTime(2024, 1, 1);
                // An end date one day before the start date keeps the wizard on page 1.
                wizard.EndDate = new DateTime(2023, 12, 31);
                Assert.False(wizard.MoveNext());
                Assert.Equal(1, wizard.PageIndex);
                wizard.EndDate = new DateTime(2024, 12, 31);
                Assert.True(wizard.MoveNext());
                // Back then Next returns to the last page, where the schedule type is chosen.
                Assert.True(wizard.MoveBack());
                Assert.True(wizard.MoveNext());
                ComboBox schedule = (ComboBox)form.Controls.Find("scheduleTypeComboBox", true)[0];
                schedule.SelectedItem = schedule.Items.Cast<ScheduleType>().First(s => s.Name == "Annual");
                // Finish closes the form with DialogResult.OK, so WhileShown finds it already
                // closed.
                ClickButton(form, "Finish");
                Assert.Equal(DialogResult.OK, form.DialogResult);
            });
            // The new appraisal appears in the open list view's collection, found by its start
            // date, and the count grows by exactly one.
            Appraisal created = list.Cast<Appraisal>().Single(a => a.StartDate == new DateTime(2024, 1, 1));
            Assert.Equal(before + 1, list.Count);
            Assert.Equal("Mary", created.Appraisee.FirstName);
            Assert.Equal("John", created.Appraiser.FirstName);
            Assert.Equal("Annual", created.ScheduleType.Name);
            Assert.Equal(new DateTime(2024, 12, 31), created.EndDate);
        }

        [Fact]
        public void LicenseManagerInstallFormRefusesEveryKey() {
            // The key typed into the install form's single text box is reported as not valid, and
            // afterwards no license is stored.
            SimpleAction action = (SimpleAction)WindowWithList(typeof(Employee)).FindAction("LicenseManagerAction");
            WhileShown(f => f is EncryptedLicenseInstallForm, action.DoExecute, form => {
                AllControls(form).OfType<TextBox>().Single().Text = "TMS-1234-5678-ABCD";
                ClickButton(form, "Install");
                Assert.Contains(AllControls(form).OfType<Label>(), l => l.Text.Contains("not valid"));
            });
            Assert.Null(LicenseSetting.GetLicense());
        }

        /// <summary>
        /// Cases: a higher version in the feed, the same version, an unreachable host, and a page
        /// that is not the feed's XML. The New version detected. caption belongs to the first case;
        /// the other three expect an empty caption.
        /// </summary>
        [Theory]
        [InlineData("<tmswin><version>2.0.0.0</version><url>https://updates.example/tms.zip</url></tmswin>", " 2.0.0.0 ?", "New version detected.")]
        [InlineData("<tmswin><version>1.0.0.0</version><url>https://updates.example/tms.zip</url></tmswin>", "You are running the latest version.", "")]
        [InlineData(null, "Could not check for updates", "")]
        [InlineData("<html><body>Not found</body></html>", "Could not check for updates", "")]
        public void CheckForUpdatesComparesTheFeedVersionWithTheProgram(string feed, string expected, string expectedCaption) {
            FeedRequestCreator.Feed = feed;
            string text = null, caption = null;
            SimpleAction action = (SimpleAction)WindowWithList(typeof(Employee)).FindAction("CheckForUpdatesAction");
            WhileShown(IsMessageBox, action.DoExecute, box => {
                text = MessageText(box);
                caption = box.Text;
                // Setting DialogResult on the modal box closes it with No as the answer.
                box.DialogResult = DialogResult.No;
            });
            Assert.Contains(expected, text);
            Assert.Equal(expectedCaption, caption);
        }

        [Fact]
        public void ModelDifferencesGiveTheEmployeeListASecondVariant() {
            Window window = WindowWithList(typeof(Employee));
            // ChangeVariant lists the Default view and a Contacts variant; executing the second
            // item swaps the window's view for Employee_ListView_Contacts with three columns in
            // that order.
            SingleChoiceAction action = (SingleChoiceAction)window.FindAction("ChangeVariant");
            Assert.True(action.Visible);
            Assert.Equal(new[] { "Default", "Contacts" }, action.Items.Select(i => i.Id));
            action.DoExecute(action.Items[1]);
            Assert.Equal("Employee_ListView_Contacts", window.View.Info.GetAttributeValue("ID"));
            Assert.Equal(new[] { "FullName", "Department", "Email" }, ((ListView)window.View).Columns.Select(c => c.GetAttributeValue("PropertyName")));
        }
    }
}
