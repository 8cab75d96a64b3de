using DevExpress.ExpressApp;

namespace TMS.Module
{
    /// <summary>
    /// The core module: company-wide settings and the lookups and enums shared by the other modules.
    /// </summary>
    public sealed partial class TMSModule : ModuleBase
    {
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        public TMSModule() {
            InitializeComponent();
        }
    }
}
