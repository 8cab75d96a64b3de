using TMS.Module.EmployeeProfile;

namespace TMS.Module.Succession
{
    partial class SuccessionModule
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            RequiredModuleTypes.Add(typeof(TMS.Module.TMSModule));
            RequiredModuleTypes.Add(typeof(EmployeeProfileModule));
        }

        #endregion
    }
}
