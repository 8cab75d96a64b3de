/*
 * Registers the recruitment module with the application as a ModuleBase subclass, using the
 * designer pattern of a components container released in Dispose.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;

using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Updating;

namespace TMS.Module.Recruitment {
    public sealed class RecruitmentModule : ModuleBase {
        private IContainer components;

        public RecruitmentModule() {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            // Disposed only on explicit disposal and only when non-null; the empty
            // InitializeComponent leaves it unset.
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
        }
    }
}
