/*
 * Persistent succession plan record for one employee in a position and department, with ranks for
 * potential, contribution and leadership, and child nominees, notes and attachments. As a tree
 * node it is always a root whose children are its nominees, so tree views show each plan with its
 * candidates beneath it. Saving fills in the creator, stamps the record with a Company looked up
 * at save time, and copies the employee's full name into Name. While an employee is set, Name is
 * therefore derived rather than typed. ChangeHistory reads this object's audit trail lazily.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using TMS.Module.EmployeeProfile;


namespace TMS.Module.Succession
{
    #region Using Directives

    using DevExpress.ExpressApp;
    using DevExpress.Persistent.Base;
    using DevExpress.Xpo;

    #endregion


    [NavigationItem("Succession")]
    [DefaultClassOptions]
    public class Succession : Category
    {
        /// <summary>
        /// Company has no setter; it is stored under the Company column and changed only inside
        /// OnSaving, with the alias letting criteria and views query it by property name.
        /// </summary>
        [Persistent("Company")]
        private Company _Company;
        [PersistentAlias("_Company")]
        public Company Company
        {
            get { return _Company; }
        }

        private Employee employee;
        public Employee Employee
        {
            get { return employee; }
            set { SetPropertyValue("Employee", ref employee, value); }
        }

        private Employee reportTo;
        public Employee ReportTo
        {
            get { return reportTo; }
            set { SetPropertyValue("ReportTo", ref reportTo, value); }
        }

        private Position position ;
        public Position Position
        {
            get { return position; }
            set { SetPropertyValue("Position", ref position, value); }
        }

        private Department department;
        public Department Department
        {
            get { return department; }
            set { SetPropertyValue("Department", ref department, value); }
        }

        private bool hasSuccessor;
        public bool HasSuccessor
        {
            get { return hasSuccessor; }
            set { SetPropertyValue("HasSuccessor", ref hasSuccessor, value); }
        }

        private bool relocation;
        public bool Relocation
        {
            get { return relocation; }
            set { SetPropertyValue("Relocation", ref relocation, value); }
        }

        private PotentialRank potentialRank;
        public PotentialRank PotentialRank
        {
            get { return potentialRank; }
            set { SetPropertyValue("PotentialRank", ref potentialRank, value); }
        }

        private ContributionRank contributionRank;
        public ContributionRank ContributionRank
        {
            get { return contributionRank; }
            set { SetPropertyValue("ContributionRank", ref contributionRank, value); }
        }

        private LeadershipRank leadershipRank;
        public LeadershipRank LeadershipRank
        {
            get { return leadershipRank; }
            set { SetPropertyValue("LeadershipRank", ref leadershipRank, value); }
        }

        /// <summary>
        /// Aggregated, so nominees are edited within the plan and deleted together with it.
        /// </summary>
        [Association("Succession-SuccessionNominees", typeof(SuccessionNominee)), Aggregated]
        public XPCollection SuccessionNominees
        {
            get { return GetCollection("SuccessionNominees"); }
        }

        /// <summary>
        /// Unlike nominees and attachments, notes are not marked Aggregated, so they exist as
        /// independent objects linked to the plan.
        /// </summary>
        [Association("Succession-SuccessionNotes", typeof(SuccessionNote))]
        public XPCollection SuccessionNotes
        {
            get { return GetCollection("SuccessionNotes"); }
        }

        [Association("Succession-SuccessionAttachments", typeof(SuccessionAttachment)), Aggregated]
        public XPCollection<SuccessionAttachment> SuccessionAttachments
        {
            get { return GetCollection<SuccessionAttachment>("SuccessionAttachments"); }
        }

        protected override DevExpress.Persistent.Base.General.ITreeNode Parent
        {
            get { return null; }
        }

        /// <summary>
        /// Nominees make up the tree children, and each nominee reports this plan as its parent.
        /// </summary>
        protected override System.ComponentModel.IBindingList Children
        {
            get { return SuccessionNominees; }
        }
        /// <summary>
        /// Cached after the first read; a null trail becomes an empty list so callers can enumerate
        /// it without a null check.
        /// </summary>
        ReadOnlyCollection<AuditDataItemPersistent> changeHistory;
        public ReadOnlyCollection<AuditDataItemPersistent> ChangeHistory
        {
            get
            {
                if (changeHistory == null)
                {
                    IList<AuditDataItemPersistent> loaded = AuditedObjectWeakReference.GetAuditTrail(Session, this);
                    if (loaded == null)
                    {
                        loaded = new List<AuditDataItemPersistent>();
                    }
                    changeHistory = new ReadOnlyCollection<AuditDataItemPersistent>(loaded);
                }
                return changeHistory;
            }
        }

        #region Public Constructors

        public Succession(Session session)
            : base(session)
        {
        }

        public Succession(Session session, string name)
            : base(session)
        {
            Name = name;
        }
        #endregion Public Constructors


        /// <summary>
        /// Holds the creating user's Oid as text; it is read-only to callers and written only by
        /// OnSaving.
        /// </summary>
        [Persistent("CreatedBy")]
        private string _CreatedBy;
        [PersistentAlias("_CreatedBy")]
        public string CreatedBy
        {
            get { return _CreatedBy; }
        }


        /// <summary>
        /// CreatedBy is set on the first save only; Company is rewritten on every save.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();

            // When no user matches the current user id, CreatedBy is left unchanged.
            User user = Session.GetObjectByKey<User>(SecuritySystem.CurrentUserId);
            if (user != null && Session.IsNewObject(this))
            {
                _CreatedBy = user.Oid.ToString();
            }

            // Null criteria returns the first Company found in the session, so a database with one
            // Company gets that one attached to every plan.
            Company company = Session.FindObject<Company>(null);
            _Company = company;
            // Overwrites any Name typed by the user, keeping the tree node label in step with the
            // employee; with no employee, Name keeps its previous value.
            if (employee != null)
            {
                Name = employee.FullName;
            }

        }
    }

}
