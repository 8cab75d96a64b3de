/*
 * Declares the XAF module for the competency types, with designer-managed components.
 */
using DevExpress.ExpressApp;

namespace TMS.Module.Competency
{
	public sealed partial class CompetencyModule : ModuleBase
	{
		protected override void Dispose(bool disposing) {
			// Skips disposal when no designer container was created.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		public CompetencyModule() {
			InitializeComponent();
		}
	}
}
