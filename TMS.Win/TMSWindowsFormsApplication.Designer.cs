namespace TMS.Win
{
    partial class TMSWindowsFormsApplication
    {
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.module1 = new DevExpress.ExpressApp.Win.SystemModule.SystemWindowsFormsModule();
            this.module2 = new TMS.Module.TMSModule();
            this.module3 = new TMS.Module.Competency.CompetencyModule();
            this.module4 = new TMS.Module.EmployeeProfile.EmployeeProfileModule();
            this.module5 = new TMS.Module.Performance.PerformanceModule();
            this.module6 = new TMS.Module.Recruitment.RecruitmentModule();
            this.module7 = new TMS.Module.Semantic.SemanticModule();
            this.module8 = new TMS.Module.Succession.SuccessionModule();
            this.module9 = new TMS.Module.Win.TMSWindowsFormsModule();
            // 
            // TMSWindowsFormsApplication
            // 
            this.ApplicationName = "TMS";
            this.Modules.Add(this.module1);
            this.Modules.Add(this.module2);
            this.Modules.Add(this.module3);
            this.Modules.Add(this.module4);
            this.Modules.Add(this.module5);
            this.Modules.Add(this.module6);
            this.Modules.Add(this.module7);
            this.Modules.Add(this.module8);
            this.Modules.Add(this.module9);
        }
        #endregion

        private DevExpress.ExpressApp.Win.SystemModule.SystemWindowsFormsModule module1;
        private TMS.Module.TMSModule module2;
        private TMS.Module.Competency.CompetencyModule module3;
        private TMS.Module.EmployeeProfile.EmployeeProfileModule module4;
        private TMS.Module.Performance.PerformanceModule module5;
        private TMS.Module.Recruitment.RecruitmentModule module6;
        private TMS.Module.Semantic.SemanticModule module7;
        private TMS.Module.Succession.SuccessionModule module8;
        private TMS.Module.Win.TMSWindowsFormsModule module9;
    }
}
