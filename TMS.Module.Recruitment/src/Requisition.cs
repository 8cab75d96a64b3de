/*
 * Persistent object carrying a job code, a title and three references (status, category and an
 * Employee manager), each set through SetPropertyValue so XPO tracks changes, plus one end of the
 * Requisition-ReferralPrograms association. JobTitle is the default property, so it labels
 * requisitions and is what CSV import matches reference cells against.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

using TMS.Module.EmployeeProfile;

namespace TMS.Module.Recruitment {
    /// <summary>
    /// An open position to fill; the updater finds its samples by JobCode.
    /// </summary>
    [DefaultClassOptions]
    [NavigationItem("Recruitment")]
    [DefaultProperty("JobTitle")]
    public class Requisition : BaseObject {
        private string jobCode;
        private string jobTitle;
        private RequisitionStatus status;
        private JobCategory jobCategory;
        private Employee manager;

        public Requisition(Session session) : base(session) { }

        public string JobCode {
            get { return jobCode; }
            set { SetPropertyValue<string>("JobCode", ref jobCode, value); }
        }

        public string JobTitle {
            get { return jobTitle; }
            set { SetPropertyValue<string>("JobTitle", ref jobTitle, value); }
        }

        public RequisitionStatus Status {
            get { return status; }
            set { SetPropertyValue<RequisitionStatus>("Status", ref status, value); }
        }

        public JobCategory JobCategory {
            get { return jobCategory; }
            set { SetPropertyValue<JobCategory>("JobCategory", ref jobCategory, value); }
        }

        public Employee Manager {
            get { return manager; }
            set { SetPropertyValue<Employee>("Manager", ref manager, value); }
        }

        /// <summary>
        /// XPO pairs this collection with a property on ReferralProgram carrying the same
        /// association name; adding a program here sets its end of the link.
        /// </summary>
        [Association("Requisition-ReferralPrograms", typeof(ReferralProgram))]
        public XPCollection ReferralPrograms {
            get { return GetCollection("ReferralPrograms"); }
        }
    }
}
