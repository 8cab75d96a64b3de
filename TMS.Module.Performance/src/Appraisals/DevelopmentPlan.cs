/*
 * Records a development plan for an employee: when it was drawn up, who prepared it, whom it
 * concerns, free-form comments and the items it contains. The items hang off the
 * DevelopmentPlan-DevelopmentItems association and belong to the plan.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Data.Filtering;
using TMS.Module.EmployeeProfile;

namespace TMS.Module.Performance.Appraisals
{
    /// <summary>
    /// With Oid as the default property, a plan is shown by its key rather than by a readable name.
    /// </summary>
    [NavigationItem("Performance")]
    [DefaultProperty("Oid")]
    [VisibleInReports()]
    public class DevelopmentPlan : BaseObject
    {

        private DateTime planDate;
        private Employee preparedBy;
        private Employee planSubject;
        private string comments;

        public DevelopmentPlan(Session session)
            : base(session)
        {
        }

        #region Public Properties

        public DateTime PlanDate
        {
            get { return planDate; }
            set { SetPropertyValue<DateTime>("PlanDate", ref planDate, value); }
        }

        public Employee PreparedBy
        {
            get { return preparedBy; }
            set { SetPropertyValue<Employee>("PreparedBy", ref preparedBy, value); }
        }

        /// <summary>
        /// PreparedBy and PlanSubject carry no Association attribute, so each is a one-way
        /// reference from the plan.
        /// </summary>
        public Employee PlanSubject
        {
            get { return planSubject; }
            set { SetPropertyValue<Employee>("PlanSubject", ref planSubject, value); }
        }

        [Size(1073741823)]
        public string Comments
        {
            get { return comments; }
            set { SetPropertyValue<string>("Comments", ref comments, value); }
        }

        /// <summary>
        /// Aggregated makes the items part of the plan, so XPO deletes them with it and XAF edits
        /// them inside the plan's view; GetCollection creates the untyped collection once and
        /// returns that same instance afterwards.
        /// </summary>
        [Aggregated, Association("DevelopmentPlan-DevelopmentItems", typeof(DevelopmentItem))]
        public XPCollection DevelopmentItems
        {
            get { return GetCollection("DevelopmentItems"); }
        }

        #endregion

    }
}
