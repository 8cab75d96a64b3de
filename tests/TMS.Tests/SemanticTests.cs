/*
 * Tests the semantic module's two actions: importing RDF into a SQLite-backed SemWeb triple store,
 * and running a saved SPARQL query whose XML result is stored on the query object. Each test
 * drives the real actions through the fixture's application. The working folder is switched to the
 * fixture's temporary folder so the store file and the trace log land there and can be read back.
 * Run closes every message box its timer finds while an action executes and returns their texts
 * for the tests to check. Saved queries are reloaded through fresh object spaces, once through a
 * second application, to see what reached the database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using SemWeb;
using TMS.Module.Semantic;
using TMS.Win;
using Xunit;
using ListView = DevExpress.ExpressApp.ListView;

namespace TMS.Tests {
    // The controllers use tms.db3 and Tracer.log in the working folder, so the tests run in a temporary one.
    public class SemanticFixture : IDisposable {
        /// <summary>
        /// Created empty in the constructor and deleted with all its contents in Dispose; the XAF
        /// database file and the files the controllers write share it.
        /// </summary>
        internal readonly string Folder = TempFiles.NewPath("tms-sem-", "");
        internal TMSWindowsFormsApplication App;
        public SemanticFixture() {
            Directory.CreateDirectory(Folder);
            App = Start();
        }
        /// <summary>
        /// Builds and sets up an application on the same database file; the restart test calls it a
        /// second time to read data through a separate application instance.
        /// </summary>
        internal TMSWindowsFormsApplication Start() {
            TMSWindowsFormsApplication app = new TMSWindowsFormsApplication();
            app.ConnectionString = "Data Source=" + Path.Combine(Folder, "TMS.db");
            app.Setup();
            return app;
        }
        public void Dispose() {
            Directory.Delete(Folder, true);
        }
    }

    public class SemanticTests : IClassFixture<SemanticFixture> {
        private const string NamesQuery = "SELECT ?name WHERE { ?p <http://xmlns.com/foaf/0.1/name> ?name }";
        private readonly SemanticFixture fixture;
        public SemanticTests(SemanticFixture fixture) {
            this.fixture = fixture;
        }

        // Runs the action in the fixture's folder, closing each message box it shows; returns their texts.
        private List<string> Run(SimpleAction action) {
            List<string> shown = new List<string>();
            string previous = Environment.CurrentDirectory;
            Environment.CurrentDirectory = fixture.Folder;
            try {
                // The ticks are handled on the UI thread while DoExecute blocks, because a shown
                // message box runs its own modal loop that keeps dispatching messages; a box stays
                // open until the next 50 ms tick.
                using (Timer timer = new Timer { Interval = 50 }) {
                    timer.Tick += delegate {
                        // ToList copies the matching forms before any is closed, since closing
                        // changes Application.OpenForms during the loop.
                        foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Visible && WinModuleTests.IsMessageBox(f)).ToList()) {
                            // The private msgbox_text field holds the message on the message-box
                            // form; when the field is absent, the form's caption is recorded
                            // instead.
                            FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                            shown.Add(text != null ? (string)text.GetValue(box) : box.Text);
                            box.Close();
                        }
                    };
                    timer.Start();
                    action.DoExecute();
                }
            } finally {
                // Restored in finally, so a failing action does not leave the process working in
                // the fixture folder.
                Environment.CurrentDirectory = previous;
            }
            return shown;
        }

        /// <summary>
        /// Opens a SparqlQuery list view in a new window, requires the import action to be visible
        /// there, then runs it.
        /// </summary>
        private List<string> ImportRdf() {
            ListView list = fixture.App.CreateListView(fixture.App.FindListViewId(typeof(SparqlQuery)),
                new CollectionSource(fixture.App.CreateObjectSpace(), typeof(SparqlQuery)), true);
            SimpleAction action = (SimpleAction)fixture.App.CreateWindow(false, list).FindAction("ImportRdfAction");
            Assert.True(action.Visible);
            return Run(action);
        }

        /// <summary>
        /// Commits a new SparqlQuery in its own object space and returns its key, so other object
        /// spaces or applications can reload it.
        /// </summary>
        private Guid SaveQuery(string query, string result) {
            ObjectSpace os = fixture.App.CreateObjectSpace();
            SparqlQuery saved = (SparqlQuery)os.CreateObject(typeof(SparqlQuery));
            saved.Description = "Employee names";
            saved.Query = query;
            saved.QueryResult = result;
            os.CommitChanges();
            return saved.Oid;
        }

        // Opens the query's detail view and runs Run Query there; returns the message boxes shown.
        private List<string> RunQuery(Guid oid) {
            ObjectSpace os = fixture.App.CreateObjectSpace();
            DetailView view = fixture.App.CreateDetailView(os, os.Session.GetObjectByKey<SparqlQuery>(oid));
            return Run((SimpleAction)fixture.App.CreateWindow(false, view).FindAction("RunSparqlQueryAction"));
        }

        private static SparqlQuery Load(TMSWindowsFormsApplication app, Guid oid) {
            return app.CreateObjectSpace().Session.GetObjectByKey<SparqlQuery>(oid);
        }

        /// <summary>
        /// Collects every literal value in a SPARQL XML results document, sorted so the comparison
        /// does not depend on row order.
        /// </summary>
        private static string[] Names(string sparqlXml) {
            XNamespace results = "http://www.w3.org/2005/sparql-results#";
            return XDocument.Parse(sparqlXml).Descendants(results + "literal").Select(l => l.Value).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void ImportRdfStoresEachEmployeeAsAPersonWithOneNameAndLogsThem() {
            // The first import shows exactly one box, the success message.
            Assert.Equal(new[] { "Data imported successfully into triple store." }, ImportRdf());
            // A second import, so the counts below show that repeated imports add no duplicate
            // people or names.
            ImportRdf();

            // Opens the store the controller wrote, tms.db3 in the fixture folder, through
            // SemWeb's sqlite store.
            using (Store store = Store.Create("sqlite:rdf:data source=" + Path.Combine(fixture.Folder, "tms.db3"))) {
                Entity[] people = store.SelectSubjects("http://www.w3.org/1999/02/22-rdf-syntax-ns#type", (Entity)"http://xmlns.com/foaf/0.1/Person");
                // Exactly two subjects are typed as foaf Person, and Single requires each of them
                // to carry exactly one foaf name.
                Assert.Equal(2, people.Length);
                Assert.Equal(new[] { "John Nilsen", "Mary Tellitson" },
                    people.Select(p => store.SelectObjects(p, "http://xmlns.com/foaf/0.1/name").Single().ToString()).OrderBy(n => n));
            }
            // The controller also writes the imported names to the trace log in the working
            // folder.
            string log = File.ReadAllText(Path.Combine(fixture.Folder, "Tracer.log"));
            Assert.Contains("John Nilsen", log);
            Assert.Contains("Mary Tellitson", log);
        }

        [Fact]
        public void RunQueryReturnsBothNamesAndTheResultSurvivesARestart() {
            ImportRdf();
            Guid oid = SaveQuery(NamesQuery, null);

            // A successful run shows no message box at all.
            Assert.Empty(RunQuery(oid));

            string result = Load(fixture.App, oid).QueryResult;
            Assert.Equal(new[] { "John Nilsen", "Mary Tellitson" }, Names(result));
            // A second application started on the same database file reads back the identical
            // string, so the result was committed and not only held in memory.
            Assert.Equal(result, Load(fixture.Start(), oid).QueryResult);
        }

        [Fact]
        public void RunQueryShowsTheResultInTheOpenDetailView() {
            ImportRdf();
            Guid oid = SaveQuery(NamesQuery, null);
            ObjectSpace os = fixture.App.CreateObjectSpace();
            DetailView view = fixture.App.CreateDetailView(os, os.Session.GetObjectByKey<SparqlQuery>(oid));
            // Creating the controls first gives the QueryResult item a Windows control whose text
            // the action must refresh in place.
            view.CreateControls();

            Run((SimpleAction)fixture.App.CreateWindow(false, view).FindAction("RunSparqlQueryAction"));

            Assert.Equal(new[] { "John Nilsen", "Mary Tellitson" }, Names(((Control)view.FindItem("QueryResult").Control).Text));
        }

        [Fact]
        public void MalformedQueryShowsTheErrorAndLeavesTheResultAsItWas() {
            // The query lacks its closing brace, so parsing fails; the stored result starts as a
            // known value so any overwrite would show.
            Guid oid = SaveQuery("SELECT ?name WHERE { ?p <http://xmlns.com/foaf/0.1/name> ?name", "earlier result");

            List<string> shown = RunQuery(oid);

            Assert.Single(shown);
            // The single box starts with the error prefix followed by the SemWeb exception type
            // name.
            Assert.StartsWith("Error Message:SemWeb.Query.QueryFormatException", shown[0]);
            Assert.Equal("earlier result", Load(fixture.App, oid).QueryResult);
        }
    }
}
