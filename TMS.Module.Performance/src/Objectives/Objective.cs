/*
 * Holds a performance objective with a weight, a target date and one named metric, optionally
 * nested under a parent objective, with notes and aggregated attachments. The owning company and
 * the creator are written only by OnSaving and exposed through read-only alias properties. The
 * change history is read from the audit trail on first access and cached for the life of the
 * instance.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.ExpressApp;

namespace TMS.Module.Performance.Objectives
{

    [DefaultProperty("Name")]
    [NavigationItem("Performance")]
    [VisibleInReports()]
    [DefaultClassOptions]
    public class Objective : BaseObject
    {

        private string name;
        private string description;
        private int weight;
        private DateTime targetDate;
        private string metricName;
        private int metricValue;
        private Objective parent;
        private ReadOnlyCollection<AuditDataItemPersistent> changeHistory;

        /// <summary>
        /// Stored under the column name Company; only OnSaving assigns it, and the Company property
        /// exposes it read-only.
        /// </summary>
        [Persistent("Company")]
        private Company _Company;

        /// <summary>
        /// Holds the creator's user key as text rather than as a reference.
        /// </summary>
        [Persistent("CreatedBy")]
        private string _CreatedBy;

        public Objective(Session session)
            : base(session)
        {
        }

        #region Public Properties

        public string Name
        {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }

        [Size(4096)]
        public string Description
        {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }

        public int Weight
        {
            get { return weight; }
            set { SetPropertyValue<int>("Weight", ref weight, value); }
        }

        public DateTime TargetDate
        {
            get { return targetDate; }
            set { SetPropertyValue<DateTime>("TargetDate", ref targetDate, value); }
        }

        public string MetricName
        {
            get { return metricName; }
            set { SetPropertyValue<string>("MetricName", ref metricName, value); }
        }

        public int MetricValue
        {
            get { return metricValue; }
            set { SetPropertyValue<int>("MetricValue", ref metricValue, value); }
        }

        /// <summary>
        /// Parent is a one-way self-reference with no association, so objectives nest only through
        /// this link and a parent has no collection of children here.
        /// </summary>
        public Objective Parent
        {
            get { return parent; }
            set { SetPropertyValue<Objective>("Parent", ref parent, value); }
        }

        /// <summary>
        /// Unlike the attachments below, notes are not aggregated, so they are not treated as part
        /// of the objective.
        /// </summary>
        [Association("Objective-ObjectiveNotes", typeof(ObjectiveNote))]
        public XPCollection ObjectiveNotes
        {
            get { return GetCollection("ObjectiveNotes"); }
        }

        [Association("Objective-ObjectiveAttachments", typeof(ObjectiveAttachment))]
        [Aggregated]
        public XPCollection<ObjectiveAttachment> ObjectiveAttachments
        {
            get { return GetCollection<ObjectiveAttachment>("ObjectiveAttachments"); }
        }

        
        public ReadOnlyCollection<AuditDataItemPersistent> ChangeHistory
        {
            get
            {
                // Built once per instance, so audit entries written after the first read are not
                // seen until a new instance is loaded.
                if (changeHistory == null)
                {
                    IList<AuditDataItemPersistent> trail = AuditedObjectWeakReference.GetAuditTrail(Session, this);
                    // A null trail becomes an empty list, so callers always get a collection.
                    if (trail == null)
                    {
                        trail = new List<AuditDataItemPersistent>();
                    }
                    changeHistory = new ReadOnlyCollection<AuditDataItemPersistent>(trail);
                }
                return changeHistory;
            }
        }

        /// <summary>
        /// PersistentAlias lets queries filter on Company as if it were a stored property, while
        /// the value comes from _Company.
        /// </summary>
        [PersistentAlias("_Company")]
        public Company Company
        {
            get { return _Company; }
        }

        [PersistentAlias("_CreatedBy")]
        public string CreatedBy
        {
            get { return _CreatedBy; }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// CreatedBy is set on the first save only, so later saves by others keep the creator.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();

            // Looks up the current user by key in this object's session; if none is found, the
            // creator stays unset.
            User user = Session.GetObjectByKey<User>(SecuritySystem.CurrentUserId);
            // Both conditions must hold: an object first saved with no user found keeps a null
            // creator for good, because on later saves it is no longer new.
            if (user != null && Session.IsNewObject(this))
            {
                _CreatedBy = user.Oid.ToString();
            }

            // FindObject with null criteria returns the first Company found, or null if there is
            // none; this runs on every save, so _Company is reset to that lookup's result each
            // time.
            Company company = Session.FindObject<Company>(null);
            _Company = company;

        }

        #endregion

    }
}
