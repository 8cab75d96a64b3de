/*
 * Declares the Windows Forms module of the application, which requires the core TMS module, the
 * platform's WinForms system module and the Performance module. XAF loads the required modules
 * before this one.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using TMS.Module.EmployeeProfile;
using TMS.Module.Performance;
using DevExpress.ExpressApp.Actions;

namespace TMS.Module.Win {
	/// <summary>
	/// Restricts this module to WinForms toolbox contexts.
	/// </summary>
	[ToolboxItemFilter("Xaf.Platform.Win")]
	public sealed class TMSWindowsFormsModule : ModuleBase {
        private System.ComponentModel.IContainer components;

        public TMSWindowsFormsModule() {
			InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adding required module types here makes them load with this module.
        /// </summary>
        private void InitializeComponent() {
            RequiredModuleTypes.Add(typeof(TMSModule));
            RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.Win.SystemModule.SystemWindowsFormsModule));
            RequiredModuleTypes.Add(typeof(TMS.Module.Performance.PerformanceModule));
        }
    }
}
