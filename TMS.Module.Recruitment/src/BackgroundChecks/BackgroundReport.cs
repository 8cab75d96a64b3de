/*
 * Defines a persistent business object that holds a screening provider reference, login fields, an
 * account value and free-text comments, and owns a collection of report packages. Every property
 * setter goes through SetPropertyValue, so the owning Session tracks each change and commits it
 * with the rest of its unit of work.
 */
namespace TMS.Module.Recruitment.BackgroundChecks {
    using System.ComponentModel;
    using DevExpress.Xpo;
    using DevExpress.Data.Filtering;
    using DevExpress.Persistent.BaseImpl;
    using DevExpress.Persistent.Base;
    using DevExpress.Persistent.Validation;

    [DefaultClassOptions]
    [NavigationItem("Background Checks")]
    [DefaultProperty("Oid")]
    public class BackgroundReport : BaseObject {
        public BackgroundReport(Session session) : base(session) { }
        /// <summary>
        /// The association name must match the one declared on the package side. GetCollection then
        /// returns the packages whose reference points back at this report.
        /// </summary>
        [Association("BackgroundReport-BackgroundReportPackages", typeof(BackgroundReportPackage))]
        public XPCollection BackgroundReportPackages {
            get { return GetCollection("BackgroundReportPackages"); }
        }

        ScreeningServiceProvider screeningServiceProvider;
        public ScreeningServiceProvider ScreeningServiceProvider {
            get { return screeningServiceProvider; }
            set { SetPropertyValue("ScreeningServiceProvider", ref screeningServiceProvider, value); }
        }

        string username;
        public string Username {
            get { return username; }
            set { SetPropertyValue("Username", ref username, value); }
        }

        string password;
        public string Password {
            get { return password; }
            set { SetPropertyValue("Password", ref password, value); }
        }

        string account;
        public string Account {
            get { return account; }
            set { SetPropertyValue("Account", ref account, value); }
        }

        string comments;
        /// <summary>
        /// Limits the persisted column, and so the stored text, to 1096 characters.
        /// </summary>
        [Size(1096)]
        public string Comments {
            get { return comments; }
            set { SetPropertyValue("Comments", ref comments, value); }
        }


        /// <summary>
        /// Runs only when a new object is created, not when one is loaded; no default values are
        /// set here.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
        }
    }
}
