/*
 * Declares the performance module for the application; the constructor runs the designer's
 * InitializeComponent.
 */
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Validation;
using DevExpress.Persistent.Validation;
using DevExpress.Data.Filtering;

namespace TMS.Module.Performance
{
	public sealed partial class PerformanceModule : ModuleBase
	{
		public PerformanceModule()
        {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only when disposing and only if it exists.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
