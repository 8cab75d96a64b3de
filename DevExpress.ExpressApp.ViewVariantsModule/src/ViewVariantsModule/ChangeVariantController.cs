/*
 * Offers a single-choice View action on list views that switches the view between the ListView
 * variants listed in its model node's Variants child. OnViewChanging caches that node and enables
 * the controller only when it has two or more variants. OnActivated fills the choice items from it
 * and replays the recorded current variant, waiting for the collection to load if needed.
 * Executing a choice looks up the target ListView node, records the choice as Current and swaps
 * the view's model info.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp.Actions;

namespace DevExpress.ExpressApp.ViewVariantsModule {
    public class ChangeVariantController : ViewController {
        private IContainer components;
        private DictionaryNode variantsNode;
        private SingleChoiceAction changeVariantAction;
        private ChoiceActionItem selected;

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.changeVariantAction = new DevExpress.ExpressApp.Actions.SingleChoiceAction(this.components);
            this.changeVariantAction.Id = "ChangeVariant";
            this.changeVariantAction.Caption = "View";
            this.changeVariantAction.Category = "View";
            this.changeVariantAction.ToolTip = "Switch current view representation";
            this.changeVariantAction.Execute += changeVariantAction_OnExecute;
            this.TargetViewType = DevExpress.ExpressApp.ViewType.ListView;
        }
        private void changeVariantAction_OnExecute(object sender, SingleChoiceActionExecuteEventArgs args) {
            ChangeVariant(args);
        }
        /// <summary>
        /// Unsubscribes before executing, so the deferred replay runs once, on the first collection
        /// change after activation.
        /// </summary>
        private void CollectionSource_CollectionLoaded(object sender, EventArgs e) {
            ((ListView)View).CollectionSource.CollectionChanged -= CollectionSource_CollectionLoaded;
            changeVariantAction.DoExecute(selected);
        }

        protected virtual void ChangeVariant(SingleChoiceActionExecuteEventArgs args) {
            string variantId = (string)args.SelectedChoiceActionItem.Data;
            string currentId = View.Info.GetAttributeValue("ID");
            // Choosing the variant already shown does nothing; otherwise the target must exist
            // among the model's ListView nodes, or an exception carrying the ViewIdNotFound
            // message is raised before Current is touched.
            if (variantId != currentId) {
                DictionaryNode viewNode = Application.Model.RootNode.GetChildNode("Views").FindChildNode("ListView", "ID", variantId);
                if (viewNode == null) {
                    throw new ArgumentNullException(DevExpress.ExpressApp.Localization.ExceptionLocalizerTemplate<DevExpress.ExpressApp.Localization.SystemExceptionResourceLocalizer, DevExpress.ExpressApp.Localization.ExceptionId>.GetExceptionMessage(DevExpress.ExpressApp.Localization.ExceptionId.ViewIdNotFound, variantId));
                }
                variantsNode.SetAttribute("Current", args.SelectedChoiceActionItem.Id);
                View.SetInfo(viewNode);
            }
        }
        protected override void OnViewChanging(View view) {
            base.OnViewChanging(view);
            variantsNode = view.Info.FindChildNode("Variants");
            // Two or more variant children are needed, so a view with only its Default variant, or
            // with none, gets no action.
            Active.SetItemValue("HasVariants", variantsNode != null && variantsNode.ChildNodeCount > 1);
        }
        protected override void OnActivated() {
            base.OnActivated();
            changeVariantAction.BeginUpdate();
            try {
                changeVariantAction.Items.Clear();
                string currentVariantId = variantsNode.GetAttributeValue("Current");
                ChoiceActionItem item;
                foreach (DictionaryNode node in variantsNode.ChildNodes) {
                    item = new ChoiceActionItem(node, node.GetAttributeValue("ViewID"));
                    changeVariantAction.Items.Add(item);
                    if(currentVariantId == node.GetAttributeValue("ID")) {
                        selected = item;
                    }
                }
            } finally {
                changeVariantAction.EndUpdate();
            }
            // Replaying the action for the item whose ID matched Current applies the stored
            // variant when the view opens.
            if(selected != null) {
                if (((ListView)View).CollectionSource.IsLoaded) {
                    changeVariantAction.DoExecute(selected);
                }
                else {
                    ((ListView)View).CollectionSource.CollectionChanged += CollectionSource_CollectionLoaded;
                }
            }
        }
        public ChangeVariantController() {
            InitializeComponent();
            RegisterActions(components);
        }
        [Obsolete("Use ChangeVariantAction instead.")]
        public DevExpress.ExpressApp.Actions.SingleChoiceAction Action {
            get { return ChangeVariantAction; }
        }
        public DevExpress.ExpressApp.Actions.SingleChoiceAction ChangeVariantAction {
            get { return changeVariantAction; }
        }
    }
}
