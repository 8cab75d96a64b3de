using DevExpress.ExpressApp;

namespace TMS.Module
{
    public sealed partial class TMSModule : ModuleBase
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
