/*
 * Defines a referral, which records which employee referred which candidate for which requisition,
 * with status, date and comments, plus the payments made for it. ReferralPayment holds the
 * back-reference that fills Referral.ReferralPayments through one named association, so a payment
 * joins a referral's collection when its Referral is set. Candidate, Requisition and ReferredBy
 * are plain references with no association. ChangeHistory reads the referral's audit trail once
 * and caches it.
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
    [NavigationItem("Recruitment")]
    [DefaultProperty("Description")]
    [DefaultClassOptions]
    public class Referral : BaseObject {
        private string description;
        private ReferralStatus referralStatus;
        private DateTime referredDate;
        private string comments;
        private Employee referredBy;
        private Candidates.Candidate candidate;
        private Requisition requisition;
        /// <summary>
        /// Null until ChangeHistory is first read; after that the same wrapper is returned each
        /// time.
        /// </summary>
        private ReadOnlyCollection<AuditDataItemPersistent> changeHistory;

        public Referral(Session session) : base(session) { }

        public string Description {
            get { return description; }
            set { SetPropertyValue("Description", ref description, value); }
        }

        public ReferralStatus ReferralStatus {
            get { return referralStatus; }
            set { SetPropertyValue("ReferralStatus", ref referralStatus, value); }
        }

        public DateTime ReferredDate {
            get { return referredDate; }
            set { SetPropertyValue("ReferredDate", ref referredDate, value); }
        }

        [Size(4096)]
        public string Comments {
            get { return comments; }
            set { SetPropertyValue("Comments", ref comments, value); }
        }

        public Employee ReferredBy {
            get { return referredBy; }
            set { SetPropertyValue("ReferredBy", ref referredBy, value); }
        }

        public Candidates.Candidate Candidate {
            get { return candidate; }
            set { SetPropertyValue("Candidate", ref candidate, value); }
        }

        public Requisition Requisition {
            get { return requisition; }
            set { SetPropertyValue("Requisition", ref requisition, value); }
        }

        /// <summary>
        /// Collection side of the Referral-ReferralPayments association: XPO loads it from payments
        /// whose Referral points here, and nothing is stored on the referral row for it.
        /// </summary>
        [Association("Referral-ReferralPayments", typeof(ReferralPayment))]
        public XPCollection ReferralPayments {
            get { return GetCollection("ReferralPayments"); }
        }

        /// <summary>
        /// Called only for newly created referrals, not when loading; it adds nothing to the base
        /// behavior, so ReferralStatus and ReferredDate start at their type defaults.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
        }

        public ReadOnlyCollection<AuditDataItemPersistent> ChangeHistory {
            get {
                // Built on first access and reused; a null audit trail is replaced by an empty
                // list, so this property never returns null.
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
    /// One payment toward a referral; PaidAmount and PaymentDate are stored exactly as given.
    /// </summary>
    [DefaultProperty("Description")]
    public class ReferralPayment : BaseObject {
        private string description;
        private ReferralPaymentStatus referralPaymentStatus;
        private decimal paidAmount;
        private DateTime paymentDate;
        private string comments;
        private Referral referral;

        public ReferralPayment(Session session)
            : base(session) {
        }

        public string Description {
            get { return description; }
            set { SetPropertyValue("Description", ref description, value); }
        }

        public ReferralPaymentStatus ReferralPaymentStatus {
            get { return referralPaymentStatus; }
            set { SetPropertyValue("ReferralPaymentStatus", ref referralPaymentStatus, value); }
        }

        public decimal PaidAmount {
            get { return paidAmount; }
            set { SetPropertyValue("PaidAmount", ref paidAmount, value); }
        }

        public DateTime PaymentDate {
            get { return paymentDate; }
            set { SetPropertyValue("PaymentDate", ref paymentDate, value); }
        }

        [Size(4096)]
        public string Comments {
            get { return comments; }
            set { SetPropertyValue("Comments", ref comments, value); }
        }

        /// <summary>
        /// The stored side of the association: this reference is the persisted link, and setting it
        /// updates the matching Referral.ReferralPayments collection.
        /// </summary>
        [Association("Referral-ReferralPayments", typeof(Referral))]
        public Referral Referral {
            get { return referral; }
            set { SetPropertyValue("Referral", ref referral, value); }
        }

        public override void AfterConstruction() {
            base.AfterConstruction();
        }
    }
}
