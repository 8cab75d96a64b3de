/*
 * Models an interview linking a candidate and a requisition, with status, notification flag,
 * comments and three child collections. Attachments are aggregated and owned by the interview,
 * while notes and events are linked by association only. Saving stamps the current user's key into
 * a hidden persistent field once. The object's audit trail is exposed as a lazily built, cached
 * read-only list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;

using TMS.Module;
using TMS.Module.Recruitment.Candidates;

namespace TMS.Module.Recruitment {
    [DefaultClassOptions]
    [NavigationItem("Recruitment")]
    [DefaultProperty("Description")]
    public class Interview : BaseObject {

        private string description;
        private InterviewStatus interviewStatus;
        private bool notifyCandidate;
        private string comments;
        private Candidate candidate;
        private Requisition requisition;
        
        public Interview(Session session)
            : base(session) {
        }

        #region Properties
        
        /// <summary>
        /// Required on save, and also the caption through DefaultProperty.
        /// </summary>
        [RuleRequiredField("RuleRequiredField for Interview.Description", DefaultContexts.Save)]
        public string Description {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }
        
        public InterviewStatus InterviewStatus {
            get { return interviewStatus; }
            set { SetPropertyValue<InterviewStatus>("InterviewStatus", ref interviewStatus, value); }
        }

        public bool NotifyCandidate {
            get { return notifyCandidate; }
            set { SetPropertyValue<bool>("NotifyCandidate", ref notifyCandidate, value); }
        }

        [Size(4096)]
        public string Comments {
            get { return comments; }
            set { SetPropertyValue<string>("Comments", ref comments, value); }
        }
        [Association("Candidate-Interviews", typeof(Candidate))]
        public Candidate Candidate {
            get { return candidate; }
            set { SetPropertyValue<Candidate>("Candidate", ref candidate, value); }
        }
        /// <summary>
        /// No Association attribute, so this is a one-way reference with no paired collection.
        /// </summary>
        public Requisition Requisition {
            get { return requisition; }
            set { SetPropertyValue<Requisition>("Requisition", ref requisition, value); }
        }

        [Association("Interview-InterviewNotes", typeof(InterviewNote))]
        public XPCollection InterviewNotes {
            get { return GetCollection("InterviewNotes"); }
        }

        [Association("Interview-InterviewEvents", typeof(InterviewEvent))]
        public XPCollection InterviewEvents {
            get { return GetCollection("InterviewEvents"); }
        }
        /// <summary>
        /// Aggregated makes attachments part of the interview: they are edited within it and
        /// deleted with it.
        /// </summary>
        [Aggregated]
        [Association("Interview-InterviewAttachments", typeof(InterviewAttachment))]
        public XPCollection<InterviewAttachment> InterviewAttachments {
            get { return GetCollection<InterviewAttachment>("InterviewAttachments"); }
        } 
        #endregion
        public override void AfterConstruction() {
            base.AfterConstruction();
        }
        /// <summary>
        /// Mapped to a column named CreatedBy and written only in OnSaving, so the public property
        /// is read-only. PersistentAlias lets criteria and sorting use CreatedBy as if it were the
        /// stored column.
        /// </summary>
        [Persistent("CreatedBy")]
        private string _CreatedBy;

        [PersistentAlias("_CreatedBy")]
        public string CreatedBy {
            get { return _CreatedBy; }
        }

        protected override void OnSaving() {
            base.OnSaving();
            // Looks up the logged-in user by key in this session. The stamp is written only for a
            // new object or an empty field, so an existing value is never replaced. A record saved
            // when no user is found gets stamped on a later save. The value stored is the user's
            // Oid as text.
            User currentUser = Session.GetObjectByKey<User>(SecuritySystem.CurrentUserId);
            if (!ReferenceEquals(currentUser, null) && (Session.IsNewObject(this) || string.IsNullOrEmpty(_CreatedBy))) {
                _CreatedBy = currentUser.Oid.ToString();
            }
        }

        /// <summary>
        /// Built on the first read of ChangeHistory and then kept for the life of this instance, so
        /// audit entries written afterwards appear only in a freshly loaded copy.
        /// </summary>
        private ReadOnlyCollection<AuditDataItemPersistent> changeHistory;
        public ReadOnlyCollection<AuditDataItemPersistent> ChangeHistory {
            get {
                if (changeHistory == null)
                {
                    IList<AuditDataItemPersistent> changes = AuditedObjectWeakReference.GetAuditTrail(Session, this);
                    // A null audit trail becomes an empty list, so the property never returns
                    // null.
                    if (changes == null)
                        changes = new List<AuditDataItemPersistent>();
                    changeHistory = new ReadOnlyCollection<AuditDataItemPersistent>(changes);
                }
                return changeHistory;
            }
        }
    }
}
