/*
 * Adds an "Import Data" tool action. The action creates a fresh object space from the application
 * and shows the import form modally on it. The form is disposed once the dialog closes.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;

namespace TMS.Module.Win
{
    public class ImportDataController : WindowController
    {
        private System.ComponentModel.IContainer components;
        public ImportDataController()
        {
            // The action must exist in components before RegisterActions reads the container.
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ImportDataAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // ImportDataAction
            // 
            this.ImportDataAction.Caption = "Import Data";
            this.ImportDataAction.Category = "Tools";
            this.ImportDataAction.Id = "ImportDataAction";
            this.ImportDataAction.ImageName = "ImportData";
            this.ImportDataAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.ImportDataAction_Execute);
        }
        #endregion

        public DevExpress.ExpressApp.Actions.SimpleAction ImportDataAction;

        private void ImportDataAction_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e)
        {
            // A new object space from the application, separate from the current view's, is handed
            // to the form.
            ObjectSpace os = Application.CreateObjectSpace();
            ImportDataForm frmTemp = new ImportDataForm(os);
            frmTemp.ShowDialog();
            // A form shown with ShowDialog is not disposed when it closes, so it is disposed here.
            frmTemp.Dispose();
        }
    }
}
