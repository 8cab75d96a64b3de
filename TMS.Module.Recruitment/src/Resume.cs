/*
 * Defines a resume attached to a candidate through a named association. It holds an owned file,
 * long free-text sections, a revision date, an active flag and references to two named lookup
 * types, ResumeChannel and ResumeProvider. New resumes get DocumentType.Resume in
 * AfterConstruction. ChangeHistory reads the resume's audit trail once and caches it. Each lookup
 * type requires a Name on save and shows that Name as its default property.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Updating;
using TMS.Module.Recruitment.Candidates;
using System.Collections.ObjectModel;

namespace TMS.Module.Recruitment {
	[NavigationItem("Recruitment")]
	[DefaultClassOptions]
	public class Resume : BaseObject {		
		private DocumentType documentType;
		/// <summary>
		/// Protected, so derived classes can reach the field directly; a write there skips
		/// SetPropertyValue and raises no change notification.
		/// </summary>
		protected Candidates.Candidate candidate;
		private FileData file;
		private string executiveSummary;
		private string objective;
		private string comments;
		private DateTime revisionDate;
		private bool isActive;
		private ResumeProvider resumeProvider;
		private ResumeChannel resumeChannel;
        private ReadOnlyCollection<AuditDataItemPersistent> changeHistory;

        public Resume(Session session)
			: base(session) {
		}

        /// <summary>
        /// Owned file, deleted together with the resume and not expanded into the resume's views.
        /// </summary>
        [Aggregated, ExpandObjectMembers(ExpandObjectMembers.Never)]
        public FileData File {
            get { return file; }
            set { SetPropertyValue("File", ref file, value); }
        }

        /// <summary>
        /// Persistent makes XPO store this reference; the association name must match the
        /// collection on the candidate's side.
        /// </summary>
        [Association("Candidate-Resumes"), Persistent]
		public Candidates.Candidate Candidate {
			get { return candidate; }
			set { SetPropertyValue("Candidate", ref candidate, value); }
		}

		/// <summary>
		/// Must be non-empty when saving; Objective and Comments have the same column size but are
		/// optional.
		/// </summary>
		[RuleRequiredField("RuleRequiredField for Resume.ExecutiveSummary", DefaultContexts.Save)]
		[Size(1073741823)]
		public string ExecutiveSummary {
			get { return executiveSummary; }
			set { SetPropertyValue("ExecutiveSummary", ref executiveSummary, value); }
		}

		[Size(1073741823)]
		public string Objective {
			get { return objective; }
			set { SetPropertyValue("Objective", ref objective, value); }
		}

		[Size(1073741823)]
		public string Comments {
			get { return comments; }
			set { SetPropertyValue("Comments", ref comments, value); }
		}

		public DateTime RevisionDate {
			get { return revisionDate; }
			set { SetPropertyValue("RevisionDate", ref revisionDate, value); }
		}

		/// <summary>
		/// Runs only when a resume is created in code, not when one is loaded, so stored
		/// DocumentType values are kept. The field is set directly, so this initial value raises no
		/// change notification.
		/// </summary>
		public override void AfterConstruction() {
			base.AfterConstruction();
			documentType = DocumentType.Resume;
		}

		public DocumentType DocumentType {
			get { return documentType; }
			set { SetPropertyValue("DocumentType", ref documentType, value); }
		}		

		public bool IsActive {
			get { return isActive; }
			set { SetPropertyValue("IsActive", ref isActive, value); }
		}

		public ResumeProvider ResumeProvider {
			get { return resumeProvider; }
			set { SetPropertyValue("ResumeProvider", ref resumeProvider, value); }
		}

		public ResumeChannel ResumeChannel {
			get { return resumeChannel; }
			set { SetPropertyValue("ResumeChannel", ref resumeChannel, value); }
        }

        public ReadOnlyCollection<AuditDataItemPersistent> ChangeHistory {
            get {
                // Cached on first read; a null trail becomes an empty read-only list.
                if (changeHistory == null) {
                    IList<AuditDataItemPersistent> trail = AuditedObjectWeakReference.GetAuditTrail(Session, this);
                    if (trail == null) {
                        trail = new List<AuditDataItemPersistent>();
                    }
                    changeHistory = new ReadOnlyCollection<AuditDataItemPersistent>(trail);
                }
                return changeHistory;
            }
        } 
    }

    /// <summary>
    /// A named lookup referenced by Resume.ResumeChannel; DefaultProperty makes Name the caption
    /// shown when a resume points to it.
    /// </summary>
    [NavigationItem("Recruitment")]
    [DefaultClassOptions]
    [DefaultProperty("Name")]
    public class ResumeChannel : BaseObject {
        private string name;
        private string description;

        public ResumeChannel(Session session) : base(session) { }

        /// <summary>
        /// Required on save; the updater's find-or-create seeding matches channels by this exact
        /// value.
        /// </summary>
        [RuleRequiredField("RuleRequiredField for ResumeChannel.Name", DefaultContexts.Save)]
        public string Name {
            get { return name; }
            set { SetPropertyValue("Name", ref name, value); }
        }

        public string Description {
            get { return description; }
            set { SetPropertyValue("Description", ref description, value); }
        }
    }

    /// <summary>
    /// Has the same shape as ResumeChannel and is referenced by Resume.ResumeProvider; the updater
    /// seeds no values for it.
    /// </summary>
    [DefaultClassOptions]
    [NavigationItem("Recruitment")]
    [DefaultProperty("Name")]
    public class ResumeProvider : BaseObject {
        private string name;
        private string description;

        public ResumeProvider(Session session) : base(session) { }

        [RuleRequiredField("RuleRequiredField for ResumeProvider.Name", DefaultContexts.Save)]
        public string Name {
            get { return name; }
            set { SetPropertyValue("Name", ref name, value); }
        }

        public string Description {
            get { return description; }
            set { SetPropertyValue("Description", ref description, value); }
        }
    }
}
