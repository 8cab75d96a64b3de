namespace TMS.Module.Win
{
    partial class CompanyController
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            // 
            // CompanyController
            // 
            this.CompanyAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // CompanyAction
            // 
            this.CompanyAction.AcceptButtonCaption = null;
            this.CompanyAction.CancelButtonCaption = null;
            this.CompanyAction.Caption = "Company";
            this.CompanyAction.Id = "CompanyAction";
            this.CompanyAction.ImageName = "Company";
            this.CompanyAction.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.CompanyAction_CustomizePopupWindowParams);
        }

        #endregion

        private DevExpress.ExpressApp.Actions.PopupWindowShowAction CompanyAction;
    }
}
