/*
 * Models one performance review and keeps two derived figures, the sum and the number of its
 * AppraisalResult ratings, in stored fields. When XPO builds the AppraisalResults collection,
 * CreateCollection attaches a handler that recalculates both figures whenever results are added or
 * removed. AppraisalResult's Rating setter recalculates the sum on its own. OnSaving fills the
 * read-only CreatedBy and Company fields, so both stay unset on an appraisal that has never been
 * saved. ChangeHistory reads the audit trail once per instance and caches it.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using TMS.Module.EmployeeProfile;
using DevExpress.Persistent.Base.General;
using System.Collections.Generic;
using DevExpress.Xpo.Metadata;

namespace TMS.Module.Performance.Appraisals
{

    /// <summary>
    /// An employee review. It stores a running total and a count of category ratings, and it stamps
    /// the creator on the first save and the company on every save.
    /// </summary>
    [NavigationItem("Performance")]
    [DefaultProperty("Oid")]
    [VisibleInReports()]
    public class Appraisal : BaseObject
    {
        /// <summary>
        /// Only OnSaving writes this field. The public Company property has no setter, so nothing
        /// else can assign it.
        /// </summary>
        [Persistent("Company")]
        private Company _Company;
        private DateTime appraisalDate;
        private DateTime startDate;
        private DateTime endDate;
        private DateTime reminderDate;
        private DateTime dueDate;
        private DateTime nextReviewDate;
        private ScheduleType scheduleType;
        private ReviewStatus reviewStatus;
        private Employee appraisee;
        private Employee appraiser;
        private string appraiserComments;
        private string appraiseeComments;
        private string goals;
        private string actionPlan;
        private string compensationHistory;
        private string improvementAreas;
        /// <summary>
        /// Stored sum of the results' Rating values. UpdateTotal rebuilds it from scratch rather
        /// than adjusting it by deltas.
        /// </summary>
        [Persistent("TotalRating")]
        private double _TotalRating;
        /// <summary>
        /// Stored count of results. UpdateCount changes it only while the collection is loaded;
        /// otherwise it keeps the last value.
        /// </summary>
        [Persistent("RatingsCount")]
        private int _RatingsCount;
        /// <summary>
        /// Holds the creating user's Oid as text rather than a reference, so it cannot be navigated
        /// to a User object.
        /// </summary>
        [Persistent("CreatedBy")]
        private string _CreatedBy;
        [PersistentAlias("_Company")]
        public Company Company
        {
            get { return _Company; }
        }
        public DateTime AppraisalDate
        {
            get { return appraisalDate; }
            set { SetPropertyValue<DateTime>("AppraisalDate", ref appraisalDate, value); }
        }
        public DateTime StartDate
        {
            get { return startDate; }
            set { SetPropertyValue<DateTime>("StartDate", ref startDate, value); }
        }
        public DateTime EndDate
        {
            get { return endDate; }
            set { SetPropertyValue<DateTime>("EndDate", ref endDate, value); }
        }
        public DateTime ReminderDate
        {
            get { return reminderDate; }
            set { SetPropertyValue<DateTime>("ReminderDate", ref reminderDate, value); }
        }
        public DateTime DueDate
        {
            get { return dueDate; }
            set { SetPropertyValue<DateTime>("DueDate", ref dueDate, value); }
        }
        public DateTime NextReviewDate
        {
            get { return nextReviewDate; }
            set { SetPropertyValue<DateTime>("NextReviewDate", ref nextReviewDate, value); }
        }
        public ScheduleType ScheduleType
        {
            get { return scheduleType; }
            set { SetPropertyValue<ScheduleType>("ScheduleType", ref scheduleType, value); }
        }
        public ReviewStatus ReviewStatus
        {
            get { return reviewStatus; }
            set { SetPropertyValue<ReviewStatus>("ReviewStatus", ref reviewStatus, value); }
        }
        public Employee Appraisee
        {
            get { return appraisee; }
            set { SetPropertyValue<Employee>("Appraisee", ref appraisee, value); }
        }
        public Employee Appraiser
        {
            get { return appraiser; }
            set { SetPropertyValue<Employee>("Appraiser", ref appraiser, value); }
        }
        [Size(1073741823)]
        public string AppraiserComments
        {
            get { return appraiserComments; }
            set { SetPropertyValue<string>("AppraiserComments", ref appraiserComments, value); }
        }
        [Size(1073741823)]
        public string AppraiseeComments
        {
            get { return appraiseeComments; }
            set { SetPropertyValue<string>("AppraiseeComments", ref appraiseeComments, value); }
        }
        [Size(1073741823)]
        public string Goals
        {
            get { return goals; }
            set { SetPropertyValue<string>("Goals", ref goals, value); }
        }
        [Size(1073741823)]
        public string ActionPlan
        {
            get { return actionPlan; }
            set { SetPropertyValue<string>("ActionPlan", ref actionPlan, value); }
        }
        [Size(1073741823)]
        public string CompensationHistory
        {
            get { return compensationHistory; }
            set { SetPropertyValue<string>("CompensationHistory", ref compensationHistory, value); }
        }
        [Size(1073741823)]
        public string ImprovementAreas
        {
            get { return improvementAreas; }
            set { SetPropertyValue<string>("ImprovementAreas", ref improvementAreas, value); }
        }
        [PersistentAlias("_CreatedBy")]
        public string CreatedBy
        {
            get { return _CreatedBy; }
        }
        
        /// <summary>
        /// XPO uses the alias formula when TotalRating appears in criteria or sorting. Reading the
        /// property in code returns the stored _TotalRating, which UpdateTotal maintains.
        /// </summary>
        [PersistentAlias("AppraisalResults[].Sum(Rating)")]
        public double TotalRating
        {
            get { return _TotalRating; }
        }
        /// <summary>
        /// Same split as TotalRating: queries evaluate the count formula, while the getter returns
        /// the stored _RatingsCount.
        /// </summary>
        [PersistentAlias("AppraisalResults[].Count()")]
        public int RatingsCount
        {
            get { return _RatingsCount; }
        }

        /// <summary>
        /// Resets to zero and adds every result's Rating, so repeated calls are harmless. For
        /// example, ratings 3, 4 and 2.5 give 9.5, and no results give 0. OnChanged is needed
        /// because the field is written directly, not through SetPropertyValue.
        /// </summary>
        public void UpdateTotal()
        {
            _TotalRating = 0;
            foreach (AppraisalResult appraisalResult in AppraisalResults)
            {
                _TotalRating += appraisalResult.Rating;
            }
            OnChanged("TotalRating");
        }
        /// <summary>
        /// Reads Count only from a loaded collection, so this method never forces a load by itself.
        /// </summary>
        public void UpdateCount()
        {
            _RatingsCount = AppraisalResults.IsLoaded ? AppraisalResults.Count : _RatingsCount;
            OnChanged("RatingsCount");
        }
        /// <summary>
        /// Order matters here. UpdateTotal enumerates AppraisalResults, which loads the collection,
        /// so UpdateCount then sees IsLoaded as true and takes the current count.
        /// </summary>
        private void coll_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            UpdateTotal();
            UpdateCount();
        }
        /// <summary>
        /// Aggregated marks results as parts of the appraisal, so they are deleted along with it.
        /// </summary>
        [Association("Appraisal-AppraisalResults", typeof(AppraisalResult)), Aggregated]
        public XPCollection<AppraisalResult> AppraisalResults
        {
            get { return GetCollection<AppraisalResult>("AppraisalResults"); }
        }
        [Association("Appraisal-AppraisalObjectives", typeof(AppraisalObjective)), Aggregated]
        public XPCollection AppraisalObjectives
        {
            get { return GetCollection("AppraisalObjectives"); }
        }
        /// <summary>
        /// Only AppraisalResults gets the change handler. Adding or removing objectives, notes or
        /// attachments therefore changes neither the total nor the count.
        /// </summary>
        protected override XPCollection<T> CreateCollection<T>(XPMemberInfo property)
        {
            XPCollection<T> coll = base.CreateCollection<T>(property);
            if (property.Name == "AppraisalResults")
            {
                coll.CollectionChanged += new XPCollectionChangedEventHandler(coll_CollectionChanged);
            }
            return coll;
        }
        public Appraisal(Session session) : base(session) { }
		/// <summary>
		/// Binds to the process-wide default session instead of one the caller supplies.
		/// </summary>
		public Appraisal() : base(Session.DefaultSession) { }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
        /// <summary>
        /// CreatedBy is set on the first save only, so later saves by others keep the creator; it
        /// is left unchanged when no user resolves.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();
            User user = Session.GetObjectByKey<User>(SecuritySystem.CurrentUserId);
            if (user != null && Session.IsNewObject(this)) { _CreatedBy = user.Oid.ToString(); }
            // Null criteria means no filter, so the first Company the session finds is stored. If
            // no Company exists, _Company becomes null, even when a company was stored earlier.
            Company company = Session.FindObject<Company>(null);
            _Company = company;
        }
        /// <summary>
        /// Unlike results, objectives and attachments, this association is not marked Aggregated,
        /// so notes are not deleted with the appraisal.
        /// </summary>
        [Association("Appraisal-AppraisalNotes", typeof(AppraisalNote))]
        public XPCollection AppraisalNotes
        {
            get { return GetCollection("AppraisalNotes"); }
        }
        [Association("Appraisal-AppraisalAttachments", typeof(AppraisalAttachment)), Aggregated]
        public XPCollection<AppraisalAttachment> AppraisalAttachments
        {
            get { return GetCollection<AppraisalAttachment>("AppraisalAttachments"); }
        }
        /// <summary>
        /// Cache for ChangeHistory. Once filled it is never refreshed, so audit entries written
        /// after the first read do not appear on this instance.
        /// </summary>
        private ReadOnlyCollection<AuditDataItemPersistent> changeHistory = null;
        public ReadOnlyCollection<AuditDataItemPersistent> ChangeHistory
        {
            get
            {
                if (changeHistory == null)
                {
                    IList<AuditDataItemPersistent> list = AuditedObjectWeakReference.GetAuditTrail(Session, this);
                    // A null audit trail is replaced by an empty list, so the property never
                    // returns null.
                    if (list == null)
                    {
                        list = new List<AuditDataItemPersistent>();
                    }
                    changeHistory = new ReadOnlyCollection<AuditDataItemPersistent>(list);
                }
                return changeHistory;
            }
        }
    }
}
