/*
 * Offers a "New Performance Review Wizard" action only in views of Appraisal objects. On each
 * activation the action's "ObjectType" activity item is set to whether the view shows that type.
 * Running the action opens the wizard form modally on a new object space.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;

namespace TMS.Module.Win
{
    public class NewAppraisalWizardController : ViewController
    {
        private System.ComponentModel.IContainer components;
        public NewAppraisalWizardController()
        {
            // The action and the Activated subscription are both set up here, so RegisterActions
            // must follow.
            InitializeComponent();
            RegisterActions(components);
        }

        private void NewAppraisalWizardController_Activated(object sender, EventArgs e)
        {
            // Sets the "ObjectType" item true only when the view's type is exactly Appraisal; a
            // subclass view gets false and hides the action.
            NewPerfReviewWizardAction.Active.SetItemValue("ObjectType",
                           View.ObjectType == typeof(TMS.Module.Performance.Appraisals.Appraisal));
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
            this.components = new System.ComponentModel.Container();
            this.NewPerfReviewWizardAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // NewPerfReviewWizardAction
            // 
            this.NewPerfReviewWizardAction.Caption = "New Performance Review Wizard";
            this.NewPerfReviewWizardAction.Id = "NewPerfReviewWizardAction";
            this.NewPerfReviewWizardAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.NewPerfReviewWizardAction_Execute);
            this.Activated +=new EventHandler(NewAppraisalWizardController_Activated);
        }
        #endregion
        private SimpleAction NewPerfReviewWizardAction;

        private void NewPerfReviewWizardAction_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e)
        {
            // The wizard works in its own object space, created by the application rather than
            // taken from the view.
            ObjectSpace os = Application.CreateObjectSpace();
            NewAppraisalWizardForm frmTemp = new NewAppraisalWizardForm(os);
            frmTemp.ShowDialog();
            // Disposed explicitly because a form closed after ShowDialog is not disposed
            // automatically.
            frmTemp.Dispose();
        }
    }
}
