/*
 * Copies each Employee loaded through a new object space into a SQLite-backed RDF store as a
 * foaf:Person with a foaf:name, then logs the names it finds by querying the store back. The
 * import runs from a toolbar action that the Activated handler enables only on SparqlQuery list
 * views. The store connection string matches the one RunSparqlQueryController queries, so imported
 * people can be reached by saved SPARQL queries.
 */
using System;
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.Tracing;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Actions;

using System.Windows.Forms;

using SemWeb;
using SemWeb.Util;
using TMS.Module.EmployeeProfile;

namespace TMS.Module.Semantic {
    public class ImportRdfController : ViewController {
        private System.ComponentModel.IContainer components;
        private SimpleAction ImportRdfAction;
        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.ImportRdfAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // ImportRdfAction
            // 
            this.ImportRdfAction.Caption = "Import Rdf";
            this.ImportRdfAction.Id = "ImportRdfAction";
            this.ImportRdfAction.ImageName = "ImportRdf";
            this.ImportRdfAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ImportRdfAction_Execute);
            // 
            // ImportRdfController
            // 
            this.TargetViewType = ViewType.ListView;
            this.Activated += new System.EventHandler(this.ImportRdfController_Activated);

        }
        #endregion
        public ImportRdfController() {
            InitializeComponent();
            RegisterActions(components);
        }
        /// <summary>
        /// Implicit string-to-Entity conversion builds each resource; FOAF is a const, so the
        /// concatenations below see its value whatever the field order.
        /// </summary>
        private static readonly Entity rdftype = "http://www.w3.org/1999/02/22-rdf-syntax-ns#type";
        private static readonly Entity foafPerson = FOAF + "Person";
        private static readonly Entity foafname = FOAF + "name";

        private const string RDF = "http://www.w3.org/1999/02/22-rdf-syntax-ns#";
        private const string FOAF = "http://xmlns.com/foaf/0.1/";
        /// <summary>
        /// The "ObjectType" key keeps this switch separate from other entries in the action's
        /// Active list; the action is hidden whenever the list shows anything other than
        /// SparqlQuery.
        /// </summary>
        private void ImportRdfController_Activated(object sender, EventArgs e){
            this.ImportRdfAction.Active.SetItemValue("ObjectType", View.ObjectType == typeof(SparqlQuery));
        }
        private void ImportRdfAction_Execute(object sender, SimpleActionExecuteEventArgs e){
            ObjectSpace os = Application.CreateObjectSpace();
            
            Store store = Store.Create ("sqlite:rdf:data source=tms.db3");
            // Each employee becomes a foaf:Person of its own, identified by the employee's key.
            string employeeUriBase = "http://www.example.org/employees/";
            
            // This loop allows us to insert a collection of employees into the rdf store
            XPCollection emp = new XPCollection(os.Session, typeof(Employee));
            foreach(Employee employee in emp) {
                Entity person = employeeUriBase + employee.Oid;
                store.Add(new Statement (person, rdftype, foafPerson));
                // The full name is stored as a plain literal, one name statement per person.
                store.Add(new Statement (person, foafname, (Literal)employee.FullName) );
            }
            string title = "Import RDF";
            string msg = "Data imported successfully into triple store.";
            MessageBox.Show(msg, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            
            // Reads back by selecting every subject typed foaf:Person and then each of its
            // foaf:name objects, so it lists whatever the store holds, not only the employees
            // added in this run.
            Tracer.LogText("These are the employees in the triple store system:");
            foreach (Entity s in store.SelectSubjects(rdftype, foafPerson))
                foreach (Resource o in store.SelectObjects(s, foafname))
                    Tracer.LogText(Convert.ToString(o));            
            store.Dispose();
        }
    }
}
