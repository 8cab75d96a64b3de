namespace TMS.Module.Performance {
    partial class PopupReviewSentencesController {
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.PopupWindowShowAction ShowReviewSentencesAction;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.ShowReviewSentencesAction = new DevExpress.ExpressApp.Actions.PopupWindowShowAction(this.components);
            //
            // ShowReviewSentencesAction
            //
            this.ShowReviewSentencesAction.AcceptButtonCaption = null;
            this.ShowReviewSentencesAction.CancelButtonCaption = null;
            this.ShowReviewSentencesAction.Caption = "Show Review Sentences";
            this.ShowReviewSentencesAction.Category = "RecordEdit";
            this.ShowReviewSentencesAction.Id = "ShowReviewSentencesAction";
            this.ShowReviewSentencesAction.CustomizePopupWindowParams += new DevExpress.ExpressApp.Actions.CustomizePopupWindowParamsEventHandler(this.ShowReviewSentencesAction_CustomizePopupWindowParams);
            this.ShowReviewSentencesAction.Execute += new DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventHandler(this.ShowReviewSentencesAction_Execute);
            // 
            // PopupReviewSentencesController
            //
            this.TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            this.Activated += new System.EventHandler(this.PopupReviewSentencesController_Activated);
        }
    }
}
