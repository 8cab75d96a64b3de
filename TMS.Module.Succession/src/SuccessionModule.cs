/*
 * Registers the Succession module, whose constructor pulls in the designer-declared dependencies
 * on the core and employee profile modules.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using TMS.Module.EmployeeProfile;

namespace TMS.Module.Succession
{
    public sealed partial class SuccessionModule : ModuleBase
    {
        public SuccessionModule()
        {
            InitializeComponent();
        }
    }
}
