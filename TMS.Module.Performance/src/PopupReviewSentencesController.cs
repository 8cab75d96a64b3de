/*
 * Lets a user pick prewritten review sentences from a popup list and append them to an appraisal
 * result's comments. The action is set up in the designer part for detail views, and on activation
 * it is made active only for AppraisalResult views. CustomizePopupWindowParams supplies the list;
 * Execute copies the chosen sentences, refreshes the Comments editor and commits when the view is
 * in view mode.
 */
using System;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Validation;
using DevExpress.Data.Filtering;

namespace TMS.Module.Performance
{
    public partial class PopupReviewSentencesController : ViewController
    {
        public PopupReviewSentencesController() {
            InitializeComponent();
            RegisterActions(components);
        }

        private void PopupReviewSentencesController_Activated(object sender, EventArgs e) {
            // Keyed by "ObjectType", this hides the action unless the detail view shows an
            // AppraisalResult, which Execute's cast depends on.
            ShowReviewSentencesAction.Active.SetItemValue("ObjectType", View.ObjectType == typeof(TMS.Module.Performance.Appraisals.AppraisalResult));
        }

        private void ShowReviewSentencesAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e) {
            // The popup lists every ReviewSentence through a new object space, separate from the
            // edited view's, and the list view is not created as a root view.
            ObjectSpace objectSpace = Application.CreateObjectSpace();
            e.View = Application.CreateListView(Application.FindListViewId(typeof(TMS.Module.Performance.Appraisals.ReviewSentence)), new CollectionSource(objectSpace, typeof(TMS.Module.Performance.Appraisals.ReviewSentence)), false);
        }

        private void ShowReviewSentencesAction_Execute(object sender, DevExpress.ExpressApp.Actions.PopupWindowShowActionExecuteEventArgs e) {
            TMS.Module.Performance.Appraisals.AppraisalResult appraisalResult = (TMS.Module.Performance.Appraisals.AppraisalResult)View.CurrentObject;
            // Marking the result as modified in the view's object space makes the commit below, or
            // a later save, include the appended text.
            ObjectSpace.SetModified(appraisalResult);
            foreach (TMS.Module.Performance.Appraisals.ReviewSentence reviewSentence in e.PopupWindow.View.SelectedObjects) {
                // A line break is added only after existing text: empty comments plus sentences A
                // and B give A, a line break, then B, while "Good." gives "Good.", a break, A, a
                // break, B.
                if (!string.IsNullOrEmpty(appraisalResult.Comments)) {
                    appraisalResult.Comments += System.Environment.NewLine;
                }
                appraisalResult.Comments += reviewSentence.Sentence;
            }
            // temporary solution: need to redesign RecordEdit view to use popup windows
            DetailViewItem item = ((DetailView)View).FindItem("Comments");
            ((PropertyEditor)item).ReadValue();
            // In view mode the change is committed right away; otherwise it stays pending in the
            // object space until the user saves.
            if (View is DetailView &&
                ((DetailView)View).ViewEditMode == ViewEditMode.View) {
                View.ObjectSpace.CommitChanges();
            }
        }
    }
}
