/*
 * Defines a job offer and its notes as persistent objects. An offer ties a candidate, a
 * requisition, a recruiter and a manager to dates, pay terms and an owned offer-letter file. It
 * has two child collections, notes and offer items, each filled through a named association.
 * JobOfferNote holds the back-reference behind JobOffer.JobOfferNotes, so setting a note's
 * JobOffer adds it to that collection. ChangeHistory reads the offer's audit trail once and caches
 * it.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;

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
using TMS.Module.EmployeeProfile;

namespace TMS.Module.Recruitment {
    [DefaultProperty("Description")]
    [NavigationItem("Recruitment")]
    [DefaultClassOptions]
    public class JobOffer : BaseObject {
        /// <summary>
        /// Aggregated makes the file owned by the offer, so it is deleted together with the offer.
        /// </summary>
        private FileData offerLetter;
        private String description;
        private JobOfferStatus jobOfferStatus;
        private DateTime printDate;
        private DateTime offerDate;
        private DateTime expireDate;
        private decimal payRate;
        private bool stockOptions;
        private string comments;
        private Candidates.Candidate candidate;
        private Requisition requisition;
        private Employee recruiter;
        private Employee manager;
        
        /// <summary>
        /// Null until ChangeHistory is first read; after that it is never rebuilt.
        /// </summary>
        private ReadOnlyCollection<AuditDataItemPersistent> changeHistory;

        public JobOffer(Session session)
            : base(session) {
        }

        /// <summary>
        /// Keeps the file's own members from being expanded into the offer's views.
        /// </summary>
        [Aggregated, ExpandObjectMembers(ExpandObjectMembers.Never)]
        public FileData OfferLetter {
            get { return offerLetter; }
            set { SetPropertyValue("OfferLetter", ref offerLetter, value); }
        }

        /// <summary>
        /// Enforced only in the Save context: an unsaved offer may have an empty Description, but
        /// saving it fails validation.
        /// </summary>
        [RuleRequiredField("RuleRequiredField for JobOffer.Description", DefaultContexts.Save)]
        public String Description {
            get { return description; }
            set { SetPropertyValue("Description", ref description, value); }
        }

        public JobOfferStatus JobOfferStatus {
            get { return jobOfferStatus; }
            set { SetPropertyValue("JobOfferStatus", ref jobOfferStatus, value); }
        }

        public DateTime PrintDate {
            get { return printDate; }
            set { SetPropertyValue("PrintDate", ref printDate, value); }
        }
        
        public DateTime OfferDate {
            get { return offerDate; }
            set { SetPropertyValue("OfferDate", ref offerDate, value); }
        }

        public DateTime ExpireDate {
            get { return expireDate; }
            set { SetPropertyValue("ExpireDate", ref expireDate, value); }
        }

        public decimal PayRate {
            get { return payRate; }
            set { SetPropertyValue("PayRate", ref payRate, value); }
        }

        public bool StockOptions {
            get { return stockOptions; }
            set { SetPropertyValue("StockOptions", ref stockOptions, value); }
        }

        [Size(4096)]
        public string Comments {
            get { return comments; }
            set { SetPropertyValue("Comments", ref comments, value); }
        }

        /// <summary>
        /// Unlike Requisition, Recruiter and Manager, which are plain references, this is one end
        /// of a named association, so its name must match the other end's.
        /// </summary>
        [Association("Candidate-JobOffers", typeof(TMS.Module.Recruitment.Candidates.Candidate))]
        public TMS.Module.Recruitment.Candidates.Candidate Candidate {
            get { return candidate; }
            set { SetPropertyValue("Candidate", ref candidate, value); }
        }

        public Requisition Requisition {
            get { return requisition; }
            set { SetPropertyValue("Requisition", ref requisition, value); }
        }

        public Employee Recruiter {
            get { return recruiter; }
            set { SetPropertyValue("Recruiter", ref recruiter, value); }
        }

        public Employee Manager {
            get { return manager; }
            set { SetPropertyValue("Manager", ref manager, value); }
        }

        [Association("JobOffer-JobOfferNotes", typeof(JobOfferNote))]
        public XPCollection JobOfferNotes {
            get { return GetCollection("JobOfferNotes"); }
        }
        
        [Association("JobOffer-JobOfferItems", typeof(JobOfferItem))]
        public XPCollection JobOfferItems {
            get { return GetCollection("JobOfferItems"); }
        }

        public ReadOnlyCollection<AuditDataItemPersistent> ChangeHistory {
            get {
                // Built on first read and then kept, so entries audited later are not seen through
                // this cached collection. A null trail becomes an empty list, so callers can
                // enumerate without a null check.
                if (changeHistory == null) {
                    IList<AuditDataItemPersistent> trail = AuditedObjectWeakReference.GetAuditTrail(Session, this);
                    if (trail == null) {
                        trail = new List<AuditDataItemPersistent>();
                    }
                    // ReadOnlyCollection wraps the list without copying it, and callers cannot add
                    // or remove entries through it.
                    changeHistory = new ReadOnlyCollection<AuditDataItemPersistent>(trail);
                }
                return changeHistory;
            }
        }        
    }

    [DefaultProperty("Description")]
    public class JobOfferNote : BaseObject {
        private string description;
        private string comments;
        private JobOffer jobOffer;

        public JobOfferNote(Session session) : base(session) { }
        
        public string Description {
            get { return description; }
            set { SetPropertyValue("Description", ref description, value); }
        }

        [Size(4096)]
        public string Comments {
            get { return comments; }
            set { SetPropertyValue("Comments", ref comments, value); }
        }

        /// <summary>
        /// Back-reference for JobOffer.JobOfferNotes: both ends name the same association, so
        /// assigning a note's JobOffer adds it to that offer's collection, and clearing it removes
        /// it.
        /// </summary>
        [Association("JobOffer-JobOfferNotes", typeof(JobOffer))]
        public JobOffer JobOffer {
            get { return jobOffer; }
            set { SetPropertyValue("JobOffer", ref jobOffer, value); }
        }

        /// <summary>
        /// Runs only for newly created notes, not for ones loaded from the database; it sets no
        /// defaults here.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();   
        }
    }
}
