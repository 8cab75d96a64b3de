/*
 * Gives each list view model node passed to OnView a Variants child whose Current is Default, with
 * a Default Variant entry pointing back to that view's own ID, so every list view starts with one
 * variant.
 */
using DevExpress.ExpressApp.InfoGenerators;
using DevExpress.ExpressApp.NodeWrappers;

namespace DevExpress.ExpressApp.ViewVariantsModule {
    public class DefaultVariantGenerator : ViewCustomizer<ListViewInfoNodeWrapper> {
        protected override void OnView(ListViewInfoNodeWrapper info) {
            DictionaryNode variantsNode = info.Node.GetChildNode("Variants");
            variantsNode.SetAttribute("Current", "Default");
            DictionaryNode variantNode = variantsNode.GetChildNode("Variant");
            variantNode.AddAttribute("ID", "Default");
            variantNode.AddAttribute("Caption", "Default");
            variantNode.AddAttribute("ViewID", info.Id);
        }
    }
}
