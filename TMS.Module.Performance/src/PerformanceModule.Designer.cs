namespace TMS.Module.Performance {
    partial class PerformanceModule {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
        }
    }
}
