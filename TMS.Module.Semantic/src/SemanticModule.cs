/*
 * Declares the Semantic module; its constructor runs an empty InitializeComponent, and Dispose
 * releases the designer container only when disposing and once it exists.
 */
using System.ComponentModel;
using System.Reflection;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Updating;

namespace TMS.Module.Semantic {
    public sealed class SemanticModule : ModuleBase {
        private System.ComponentModel.IContainer components;
        protected override void Dispose(bool disposing) {
            if(disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
        }
        public SemanticModule() {
            InitializeComponent();
        }
    }
}
