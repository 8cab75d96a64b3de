/*
 * Registers a popup action that shows a detail view of the EmailSetting instance in a new object
 * space, and loads a license when constructed.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;
using Infralution.Licensing;

namespace TMS.Module.Win
{
    public partial class EmailSettingController : ViewController
    {
        private static EncryptedLicense _license;            
        public EmailSettingController()
        {
            InitializeComponent();
            RegisterActions(components);
            // The field is static, so each new controller replaces the license shared by all
            // instances.
            _license = LicenseSetting.GetLicense();            
        }
        private void EmailSettingAction_CustomizePopupWindowParams(object sender, CustomizePopupWindowParamsEventArgs e)
        {            
            // Each popup gets its own object space, keeping its edits in a session apart from the
            // current view's.
            ObjectSpace os = Application.CreateObjectSpace();
            e.View = Application.CreateDetailView(os, EmailSetting.GetInstance(os.Session));           
        }
        private void EmailSettingController_Activated(object sender, EventArgs e)
        {

        }
    }
}
