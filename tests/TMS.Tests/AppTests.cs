using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Templates;
using DevExpress.Persistent.BaseImpl;
using Mono.Data.Sqlite;
using TMS.Module;
using TMS.Module.Competency;
using TMS.Module.EmployeeProfile;
using TMS.Module.Performance.Appraisals;
using TMS.Module.Semantic;
using Xunit;

namespace TMS.Tests {
    /// <summary>
    /// The fixture's application is shared by every test in this class, so counts and names must
    /// not assume an empty database.
    /// </summary>
    public class AppTests : IClassFixture<HeadlessFixture> {
        private readonly HeadlessApplication app;
        public AppTests(HeadlessFixture fixture) {
            app = fixture.App;
        }
        /// <summary>
        /// Diffs in the old layout keep variants under _NODEVARIANTS. Here Current picks "Short",
        /// which carries its own caption and columns, so conversion has to split it into a view of
        /// its own.
        /// </summary>
        private const string OldFormatDiffs =
            "<Application><Views><ListView ID=\"Employee_ListView\">" +
            "<_NODEVARIANTS Current=\"Short\">" +
            "<Variant VariantID=\"Default\" VariantCaption=\"All\" />" +
            "<Variant VariantID=\"Short\" VariantCaption=\"Short list\" Caption=\"Employees (short)\">" +
            "<Columns><Column ID=\"FullName\" PropertyName=\"FullName\" /></Columns></Variant>" +
            "</_NODEVARIANTS></ListView></Views></Application>";

        /// <summary>
        /// The reader takes a file path, so the XML goes through a temp file, which is deleted even
        /// when parsing throws.
        /// </summary>
        private static Dictionary ReadModel(string xml) {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, xml);
            try { return new Dictionary(new DictionaryXmlReader().ReadFromFile(path)); } finally { File.Delete(path); }
        }

        [Fact]
        public void ViewVariantsModuleGivesDefaultVariantAndConvertsOldDiffs() {
            Dictionary model = ReadModel("<Application><Views><ListView ID=\"Employee_ListView\" ClassName=\"X.Employee\" /></Views></Application>");
            DevExpress.ExpressApp.ViewVariantsModule.ViewVariantsModule module = new DevExpress.ExpressApp.ViewVariantsModule.ViewVariantsModule();
            // Variant nodes are keyed by ID, which the FindChildNode lookups by "ID" below rely
            // on.
            Assert.Equal("ID", module.GetSchema().GetKeyAttribute("Variant"));
            module.UpdateModel(model);
            DictionaryNode variants = model.RootNode.GetChildNode("Views").FindChildNode("ListView", "ID", "Employee_ListView").FindChildNode("Variants");
            Assert.Equal("Default", variants.GetAttributeValue("Current"));
            // A view without variants gets exactly one, "Default", pointing back at the view
            // itself.
            Assert.Equal(1, variants.ChildNodeCount);
            Assert.Equal("Employee_ListView", variants.FindChildNode("Variant", "ID", "Default").GetAttributeValue("ViewID"));

            Dictionary diffs = ReadModel(OldFormatDiffs);
            module.ConvertDiffs(model, diffs, new Version(1, 0, 0, 0));
            DictionaryNode views = diffs.RootNode.GetChildNode("Views");
            // Two views: the original, plus one created for the "Short" variant.
            Assert.Equal(2, views.ChildNodeCount);
            DictionaryNode original = views.FindChildNode("ListView", "ID", "Employee_ListView");
            Assert.Null(original.FindChildNode("_NODEVARIANTS"));
            DictionaryNode diffVariants = original.FindChildNode("Variants");
            Assert.Equal("Short", diffVariants.GetAttributeValue("Current"));
            Assert.Equal("All", diffVariants.FindChildNode("Variant", "ID", "Default").GetAttributeValue("Caption"));
            DictionaryNode shortVariant = diffVariants.FindChildNode("Variant", "ID", "Short");
            // The variant's view ID is the view ID, an underscore and the variant ID:
            // Employee_ListView + Short gives Employee_ListView_Short.
            Assert.Equal("Employee_ListView_Short", shortVariant.GetAttributeValue("ViewID"));
            Assert.Equal("Short list", shortVariant.GetAttributeValue("Caption"));
            DictionaryNode shortView = views.FindChildNode("ListView", "ID", "Employee_ListView_Short");
            Assert.Equal("Employees (short)", shortView.GetAttributeValue("Caption"));
            // The new view and its columns must be marked IsNewNode so they are added to the model
            // rather than read as changes to existing nodes.
            Assert.True(shortView.GetAttributeBoolValue("IsNewNode"));
            Assert.Equal("FullName", shortView.FindChildNode("Columns").ChildNodes[0].GetAttributeValue("ID"));
            Assert.True(shortView.FindChildNode("Columns").ChildNodes[0].GetAttributeBoolValue("IsNewNode"));

            Dictionary newFormat = ReadModel(OldFormatDiffs);
            module.ConvertDiffs(model, newFormat, new Version(8, 2, 0, 0));
            Assert.Equal(1, newFormat.RootNode.GetChildNode("Views").ChildNodeCount);
            Assert.NotNull(newFormat.RootNode.GetChildNode("Views").ChildNodes[0].FindChildNode("_NODEVARIANTS"));
        }
    
        /// <summary>
        /// Counts the rows of every table in the file, so a second setup can be shown to add
        /// nothing anywhere.
        /// </summary>
        private static Dictionary<string, long> CountRows(string databaseFile) {
            Dictionary<string, long> counts = new Dictionary<string, long>();
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + databaseFile)) {
                connection.Open();
                List<string> tables = new List<string>();
                using (SqliteCommand command = new SqliteCommand("SELECT name FROM sqlite_master WHERE type = 'table'", connection))
                using (SqliteDataReader reader = command.ExecuteReader()) {
                    while (reader.Read()) tables.Add(reader.GetString(0));
                }
                foreach (string table in tables) {
                    using (SqliteCommand command = new SqliteCommand("SELECT COUNT(*) FROM \"" + table + "\"", connection)) {
                        // SQLite gives COUNT(*) as a boxed long, so it has to be unboxed as long;
                        // a cast to int would throw.
                        counts[table] = (long)command.ExecuteScalar();
                    }
                }
            }
            return counts;
        }

        [Fact]
        public void SetupLoadsRequiredModulesUpdatesOnceAndCreatesTheUser() {
            // Uses a database file of its own rather than the shared fixture, because it checks a
            // first setup and then a rerun on the same data.
            string databaseFile = TempFiles.NewPath("tms-setup-", ".db");
            HeadlessApplication first = new HeadlessApplication(databaseFile);
            first.Setup();
            List<Type> types = first.Modules.Select(m => m.GetType()).ToList();
            Assert.Equal(10, types.Distinct().Count());
            // Module order matters: ViewVariants must come before EmployeeProfile, and TMSModule
            // before Succession.
            Assert.True(types.IndexOf(typeof(DevExpress.ExpressApp.ViewVariantsModule.ViewVariantsModule)) < types.IndexOf(typeof(EmployeeProfileModule)));
            Assert.True(types.IndexOf(typeof(TMSModule)) < types.IndexOf(typeof(TMS.Module.Succession.SuccessionModule)));
            Dictionary<string, long> counts = CountRows(databaseFile);
            Assert.True(counts.Count > 50);
            Assert.Equal(3, first.CreateObjectSpace().Session.GetObjects(typeof(CompetenceType), null).Count);
            User user = first.CreateObjectSpace().Session.GetObjectByKey<User>(SecuritySystem.CurrentUserId);
            Assert.Equal(Environment.UserName, user.UserName);

            // A second setup on the same file must leave every table's row count unchanged and
            // pick up the user created the first time instead of adding another.
            new HeadlessApplication(databaseFile).Setup();
            Assert.Equal(counts, CountRows(databaseFile));
            Assert.Equal(user.Oid, SecuritySystem.CurrentUserId);
            File.Delete(databaseFile);
        }

        [Fact]
        public void ModelHasViewsAndNavigationFromTheClasses() {
            DictionaryNode views = app.Model.RootNode.FindChildNode("Views");
            DictionaryNode listView = views.FindChildNode("ListView", "ID", "Competence_ListView");
            Assert.Equal(typeof(Competence).FullName, listView.GetAttributeValue("ClassName"));
            Assert.Equal("Default", listView.FindChildNode("Variants").GetAttributeValue("Current"));
            Assert.NotNull(views.FindChildNode("DetailView", "ID", "Competence_DetailView").FindChildNode("Items").FindChildNode("Item", "ID", "Name"));
            DictionaryNode group = app.Model.RootNode.FindChildNode("NavigationItems").FindChildNode("Group", "ID", "Competency");
            Assert.NotNull(group.FindChildNode("Item", "ViewID", "Competence_ListView"));
            // The list view ID follows the class name: ReviewSentence gives
            // ReviewSentence_ListView.
            Assert.Equal("ReviewSentence_ListView", app.FindListViewId(typeof(ReviewSentence)));

            ObjectSpace objectSpace = app.CreateObjectSpace();
            DetailView chartView = app.CreateDetailView(objectSpace, objectSpace.CreateObject(typeof(EmployeeRatingByRegion)));
            Assert.IsType<TMS.Module.Win.MyChartListPropertyEditor>(chartView.FindItem("Employees"));
        }

        /// <summary>
        /// Counts GetContainers calls; SetTemplate is expected to query the containers exactly
        /// once.
        /// </summary>
        private sealed class RecordingTemplate : IFrameTemplate {
            internal int Calls;
            public System.Collections.IEnumerable GetContainers() {
                Calls++;
                return new object[0];
            }
        }

        [Fact]
        public void ControllersArePerWindowAndActiveItemsDecideWhichActionsShow() {
            Window window = app.CreateWindow(false, null);
            // Each window gets its own controller instances, not one shared across windows.
            Assert.NotSame(window.GetController<DevExpress.ExpressApp.ViewVariantsModule.ChangeVariantController>(),
                app.CreateWindow(false, null).GetController<DevExpress.ExpressApp.ViewVariantsModule.ChangeVariantController>());
            Assert.True(window.FindAction("ImportDataAction").Visible);
            RecordingTemplate template = new RecordingTemplate();
            window.SetTemplate(template);
            Assert.Equal(1, template.Calls);

            ObjectSpace objectSpace = app.CreateObjectSpace();
            // Each action shows only for its own view: RunSparqlQuery on the SparqlQuery detail
            // view, ImportRdf on its list, and the review wizard on the Appraisal list alone.
            window.SetView(app.CreateDetailView(objectSpace, objectSpace.CreateObject(typeof(SparqlQuery))));
            Assert.True(window.FindAction("RunSparqlQueryAction").Visible);
            Assert.False(window.FindAction("ImportRdfAction").Visible);
            Assert.False(window.FindAction("NewPerfReviewWizardAction").Visible);

            window.SetView(app.ListViewOf(typeof(SparqlQuery)));
            Assert.False(window.FindAction("RunSparqlQueryAction").Visible);
            Assert.True(window.FindAction("ImportRdfAction").Visible);

            window.SetView(app.ListViewOf(typeof(Appraisal)));
            Assert.True(window.FindAction("NewPerfReviewWizardAction").Visible);
            // ChangeVariant stays hidden on the Appraisal list even though the variants module is
            // loaded.
            Assert.False(window.FindAction("ChangeVariant").Visible);
            window.SetView(app.ListViewOf(typeof(Competence)));
            Assert.False(window.FindAction("NewPerfReviewWizardAction").Visible);
        }

        [Fact]
        public void PopupOkExecutesAndCommitsAndCancelDrops() {
            Window window = app.CreateWindow(false, app.ListViewOf(typeof(Competence)));
            PopupWindowShowAction action = (PopupWindowShowAction)window.FindAction("CompanyAction");
            Window popup = action.ShowPopupWindow();
            Assert.Same(popup, app.Popups.Last());
            // Company is a single shared instance in the shared database, so a unique name shows
            // that this accept, and not an earlier test, set it.
            string name = "Acme " + Guid.NewGuid();
            ((Company)popup.View.CurrentObject).Name = name;
            popup.AcceptPopup();
            // A fresh object space sees the name, so accepting committed it to the database.
            Assert.Equal(name, Company.GetInstance(app.CreateObjectSpace().Session).Name);

            popup = action.ShowPopupWindow();
            ((Company)popup.View.CurrentObject).Name = "Dropped";
            popup.CancelPopup();
            // After cancelling, the accepted name must remain; "Dropped" must never reach the
            // database.
            Assert.Equal(name, Company.GetInstance(app.CreateObjectSpace().Session).Name);
        }

        [Fact]
        public void SavingACompetenceRecordsTheCurrentUser() {
            ListView list = app.ListViewOf(typeof(Competence));
            // Taken first because the shared database may already hold competences from seeding or
            // other tests.
            int before = list.CollectionSource.Collection.Count;
            ObjectSpace objectSpace = app.CreateObjectSpace();
            Competence competence = new Competence(objectSpace.Session) { Name = "Listening" };
            objectSpace.CommitChanges();
            Assert.Equal(SecuritySystem.CurrentUserId.ToString(), competence.CreatedBy);
            Assert.Equal(before + 1, list.CollectionSource.Collection.Count);

            // A competence without a Name must make the commit fail with a message that names the
            // field.
            new Competence(objectSpace.Session);
            Exception error = Assert.ThrowsAny<Exception>(() => objectSpace.CommitChanges());
            Assert.Contains("Name", error.Message);
        }
    }
}
