/*
 * Runs the SPARQL text of the SparqlQuery shown in a detail view against the SQLite RDF store that
 * ImportRdfController fills, and saves the engine's output into that object's QueryResult. The
 * Activated handler enables the action only for SparqlQuery views, which is what lets the cast of
 * View.CurrentObject hold.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.ExpressApp;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.Tracing;
using DevExpress.Persistent.BaseImpl;

using SemWeb;
using SemWeb.Util;
using SemWeb.Query;

namespace TMS.Module.Semantic {
    public class RunSparqlQueryController : ViewController {
        private System.ComponentModel.IContainer components;
        public SimpleAction RunSparqlQueryAction;
        public RunSparqlQueryController() {
            InitializeComponent();
            RegisterActions(components);
        }
        private void RunSparqlQueryAction_Execute(object sender, SimpleActionExecuteEventArgs e) {
            Application.CreateObjectSpace();
            SparqlQuery query = (SparqlQuery) View.CurrentObject;
            Store store = Store.Create("sqlite:rdf:data source=tms.db3");

            string queryText = query.Query;

            // A malformed query raises QueryFormatException, which is shown in a message box;
            // QueryResult then keeps its previous value and nothing is committed.
            try {
                SemWeb.Query.Query sparql = new SparqlEngine(queryText);
                TextWriter tempWriter = new StringWriter();
                sparql.Run(store, tempWriter);
                Tracer.LogText(tempWriter.ToString());
                query.QueryResult = tempWriter.ToString();
                query.Save();
                // The commit goes through the view's object space, which owns the current object,
                // so the new result is persisted.
                View.ObjectSpace.CommitChanges();
            } catch (QueryFormatException e1) {
                MessageBox.Show("Error Message:" + e1, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            } finally {
                // The finally block releases the store both on success and on any exception,
                // including ones not caught here.
                store.Dispose();
            }
        }
        private void RunSparqlQueryController_Activated(object sender, EventArgs e){
            this.RunSparqlQueryAction.Active.SetItemValue("ObjectType", View.ObjectType == typeof(SparqlQuery));
        }
        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.RunSparqlQueryAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // RunSparqlQueryAction
            // 
            this.RunSparqlQueryAction.Caption = "Run Query";
            this.RunSparqlQueryAction.Category = "RecordEdit";
            this.RunSparqlQueryAction.Id = "RunSparqlQueryAction";
            this.RunSparqlQueryAction.ImageName = "RunSparqlQuery";
            this.RunSparqlQueryAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.RunSparqlQueryAction_Execute);
            this.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.Activated += new System.EventHandler(this.RunSparqlQueryController_Activated);
        }
        #endregion
    }
}
