using DevExpress.ExpressApp;

namespace TMS.Module.Competency
{
    public sealed partial class CompetencyModule : ModuleBase
	{
		private System.ComponentModel.IContainer components;

		#region Component Designer generated code 
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		}
		#endregion
	}
}
