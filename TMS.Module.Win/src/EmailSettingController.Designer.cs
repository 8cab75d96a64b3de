namespace TMS.Module.Win
{
    partial class EmailSettingController
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction EmailSettingAction;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [System.Diagnostics.DebuggerNonUserCode]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.EmailSettingAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            // 
            // EmailSettingAction
            // 
            this.EmailSettingAction.AcceptButtonCaption = null;
            this.EmailSettingAction.CancelButtonCaption = null;
            this.EmailSettingAction.Caption = "Email Setting";
            this.EmailSettingAction.Id = "EmailSettingAction";
            this.EmailSettingAction.ImageName = "EmailSetting";
            this.EmailSettingAction.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.EmailSettingAction_CustomizePopupWindowParams);
            //
            // EmailSettingController
            //
            this.Activated += new System.EventHandler(this.EmailSettingController_Activated);
        }
    }
}
