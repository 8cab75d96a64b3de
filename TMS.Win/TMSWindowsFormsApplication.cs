/*
 * The WinApplication whose designer code registers the TMS modules.
 */
using DevExpress.ExpressApp.Win;

namespace TMS.Win
{
    public partial class TMSWindowsFormsApplication : WinApplication
    {
        public TMSWindowsFormsApplication()
        {
            InitializeComponent();
        }
    }
}
