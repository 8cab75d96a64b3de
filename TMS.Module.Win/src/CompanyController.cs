/*
 * Opens a popup window showing a detail view of the Company object returned by Company.GetInstance
 * for a newly created object space. The action and its popup handler are set up in
 * InitializeComponent.
 */
using DevExpress.Persistent.Base;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Win;
using TMS.Module.Recruitment;
using System.Reflection;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;

namespace TMS.Module.Win
{
    public partial class CompanyController : ViewController
    {
        public CompanyController()
        {
            InitializeComponent();
            // InitializeComponent must run first so that components already holds CompanyAction
            // when the action is registered with the controller.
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

        private void CompanyAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {
            // Each popup gets its own new object space, so the detail view works in a separate
            // session from the view the controller is attached to.
            ObjectSpace os = Application.CreateObjectSpace();
            e.View = Application.CreateDetailView(os, Company.GetInstance(os.Session));
        }
    }
}
