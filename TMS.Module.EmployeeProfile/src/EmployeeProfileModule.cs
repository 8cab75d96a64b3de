/*
 * Registers the employee profile module with the application and declares ViewVariantsModule as a
 * dependency, so that module is loaded whenever this one is.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.ViewVariantsModule;

namespace TMS.Module.EmployeeProfile {
    public sealed class EmployeeProfileModule : ModuleBase {
        private IContainer components;

        public EmployeeProfileModule()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the component container only on explicit disposal and only when the container
        /// exists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.RequiredModuleTypes.Add(typeof(DevExpress.ExpressApp.ViewVariantsModule.ViewVariantsModule));
        }
    }
}
