/*
 * Adds a "License Manager" tool action. The action loads the current license and hands it, with
 * the license file path, to the encrypted-license install dialog. Whatever license the dialog
 * returns is kept.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using Infralution.Licensing;

namespace TMS.Module.Win
{
    public class LicenseManagerController : WindowController
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.ExpressApp.Actions.SimpleAction LicenseManagerAction;
        public LicenseManagerController()
        {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.LicenseManagerAction = new DevExpress.ExpressApp.Actions.SimpleAction(this.components);
            // 
            // LicenseManagerAction
            // 
            this.LicenseManagerAction.Caption = "License Manager";
            this.LicenseManagerAction.Category = "Tools";
            this.LicenseManagerAction.Id = "LicenseManagerAction";
            this.LicenseManagerAction.ImageName = "LicenseManager";
            this.LicenseManagerAction.Execute += new DevExpress.ExpressApp.Actions.SimpleActionExecuteEventHandler(this.LicenseManagerAction_Execute);
        }
        #endregion

        /// <summary>
        /// Static, so the license is shared by every instance of this controller and holds the last
        /// value returned by the dialog.
        /// </summary>
        private static EncryptedLicense _license;
        private void LicenseManagerAction_Execute(object sender, DevExpress.ExpressApp.Actions.SimpleActionExecuteEventArgs e)
        {
            // The stored license is loaded first so the dialog receives the current license along
            // with the file path.
            _license = LicenseSetting.GetLicense();
            EncryptedLicenseInstallForm licenseFrm = new EncryptedLicenseInstallForm();
            // The dialog's result replaces the stored license, whatever the user did in it.
            _license = licenseFrm.ShowDialog(LicenseSetting._licenseFile, _license);
        }
    }
}
