/*
 * Rewrites customized model differences from an older layout, where a ListView's only child was a
 * _NODEVARIANTS node, into the Variants layout. Convert walks the ListView nodes under Views and
 * hands each one to ConvertView. ConvertView moves the Default variant's settings onto the view
 * itself and turns every other variant into a cloned sibling ListView referenced from Variants.
 * OldVariantsFound records whether any old node was met; this class only ever sets it to true, so
 * a caller must clear it before each run.
 */
using System;
using System.Collections.Generic;

namespace DevExpress.ExpressApp.ViewVariantsModule {
    public class Ctp2BetaVariantsConverter {
        private bool oldVariantsFound;

        /// <summary>
        /// Marks the node and its whole subtree as new, depth first.
        /// </summary>
        private void SetIsNew(DictionaryNode node) {
            node.SetAttribute("IsNewNode", true);
            for (int i = 0; i < node.ChildNodeCount; i++) {
                SetIsNew(node.ChildNodes[i]);
            }
        }
        private void ConvertView(DictionaryNode viewNode) {
            // Views with zero children or several children are left as they are.
            if(viewNode.ChildNodeCount != 1) return;
            DictionaryNode oldVariantsNode = viewNode.ChildNodes[0];
            if(oldVariantsNode.Name != "_NODEVARIANTS") {
                return;
            }
            oldVariantsFound = true;
            string current = oldVariantsNode.GetAttributeValue("Current");
            if(!string.IsNullOrEmpty(current)) {
                viewNode.GetChildNode("Variants").SetAttribute("Current", current);
            }
            for(int i = 0; i < oldVariantsNode.ChildNodeCount; i++) {
                DictionaryNode variantNode = oldVariantsNode.ChildNodes[i];
                DictionaryNode destinationViewNode = null;
                string newVariantId = variantNode.GetAttributeValue("VariantID");
                string newVariantCaption = variantNode.GetAttributeValue("VariantCaption");
                if(newVariantId == "Default") {
                    destinationViewNode = viewNode;
                    if(!string.IsNullOrEmpty(newVariantCaption)) {
                        viewNode.GetChildNode("Variants").GetChildNode("Variant", "ID", newVariantId).SetAttribute("Caption", newVariantCaption);
                    }
                }
                else {
                    destinationViewNode = viewNode.Parent.AddChildNode(viewNode.Name);
                    foreach(DictionaryAttribute originalAttribute in viewNode.Attributes) {
                        originalAttribute.CopyTo(destinationViewNode.AddAttribute(originalAttribute.Name));
                    }
                    // The clone's ID joins the view ID and the variant ID, e.g. Contact_ListView
                    // plus Compact gives Contact_ListView_Compact; the Variant entry points at it
                    // through ViewID.
                    string newId = viewNode.GetAttributeValue("ID") + "_" + newVariantId;
                    destinationViewNode.SetAttribute("ID", newId);
                    destinationViewNode.SetAttribute("IsNewNode", true);
                    DictionaryNode newVariantNode = viewNode.GetChildNode("Variants").GetChildNode("Variant", "ID", newVariantId);
                    newVariantNode.SetAttribute("Caption", newVariantCaption);
                    newVariantNode.SetAttribute("ViewID", newId);
                    newVariantNode.SetAttribute("IsNewNode", true);
                }
                // Variant attributes other than the two naming ones override or extend those on
                // the destination view.
                foreach(DictionaryAttribute attribute in variantNode.Attributes) {
                    if(attribute.Name != "VariantID" && attribute.Name != "VariantCaption") {
                        DictionaryAttribute targetAttribute = destinationViewNode.FindAttribute(attribute.Name);
                        if(targetAttribute == null) {
                            targetAttribute = destinationViewNode.AddAttribute(attribute.Name);
                        }
                        attribute.CopyTo(targetAttribute);
                    }
                }
                // Child nodes are handed over from the last to the first.
                for(int n = variantNode.ChildNodeCount - 1; n >= 0; n--) {
                    destinationViewNode.AddChildNode(variantNode.ChildNodes[n]);
                }
                if(destinationViewNode.GetAttributeBoolValue("IsNewNode")) {
                    SetIsNew(destinationViewNode);
                }
            }
            // The old node is dropped once all its variants have been moved.
            viewNode.RemoveChildNode(oldVariantsNode);
        }

        public void Convert(Dictionary model) {
            DictionaryNode viewsNode = model.RootNode.FindChildNode("Views");
            if(viewsNode != null) {
                // Iterating over a copy fixes the set of views, since ConvertView adds cloned
                // siblings under Views and these are not revisited.
                foreach(DictionaryNode node in new List<DictionaryNode>(viewsNode.ChildNodes)) {
                    if(node.Name == "ListView") {
                        ConvertView(node);
                    }
                }
            }
        }
        public bool OldVariantsFound {
            get { return oldVariantsFound; }
            set { oldVariantsFound = value; }
        }
    }
}
