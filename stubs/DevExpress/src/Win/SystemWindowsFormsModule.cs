// Stand-in for DevExpress.ExpressApp.Win.SystemModule: the Windows Forms system module (its assembly holds the standard controllers).
using DevExpress.ExpressApp;

namespace DevExpress.ExpressApp.Win.SystemModule {
    public sealed class SystemWindowsFormsModule : ModuleBase {
        public SystemWindowsFormsModule() { }
    }
}
