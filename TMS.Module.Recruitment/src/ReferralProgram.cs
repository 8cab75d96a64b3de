/*
 * Describes a referral program attached to one requisition: status, effective date, three policy
 * flags, and long-form rules and comments. The Requisition link pairs with the
 * Requisition-ReferralPrograms association. Nothing here enforces the flags or dates; they are
 * stored as entered. AfterConstruction sets nothing, so a new program starts with false flags, the
 * zero status value and DateTime.MinValue as its effective date.
 */
using System;
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;

using TMS.Module;

namespace TMS.Module.Recruitment {
    [DefaultClassOptions]
    [DefaultProperty("Description")]
    [NavigationItem("Recruitment")]
    public class ReferralProgram : BaseObject {

        private string description;
        private ReferralProgramStatus referralProgramStatus;
        private DateTime effectiveDate;
        private bool paymentApproval;
        private bool allowFamilyMember;
        private bool allowExEmployee;
        private string rules;
        private string comments;
        private Requisition requisition;

        public ReferralProgram(Session session)
            : base(session) {
        }

        #region Properties
        /// <summary>
        /// Used as the caption but has no required rule, so a program can be saved untitled.
        /// </summary>
        public string Description {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }

        public ReferralProgramStatus ReferralProgramStatus {
            get { return referralProgramStatus; }
            set { SetPropertyValue<ReferralProgramStatus>("ReferralProgramStatus", ref referralProgramStatus, value); }
        }

        /// <summary>
        /// No check ties EffectiveDate to ReferralProgramStatus; each can change on its own.
        /// </summary>
        public DateTime EffectiveDate {
            get { return effectiveDate; }
            set { SetPropertyValue<DateTime>("EffectiveDate", ref effectiveDate, value); }
        }

        /// <summary>
        /// The three flags default to false on a new program and are saved independently of each
        /// other.
        /// </summary>
        public bool PaymentApproval {
            get { return paymentApproval; }
            set { SetPropertyValue<bool>("PaymentApproval", ref paymentApproval, value); }
        }

        public bool AllowFamilyMember {
            get { return allowFamilyMember; }
            set { SetPropertyValue<bool>("AllowFamilyMember", ref allowFamilyMember, value); }
        }

        public bool AllowExEmployee {
            get { return allowExEmployee; }
            set { SetPropertyValue<bool>("AllowExEmployee", ref allowExEmployee, value); }
        }

        /// <summary>
        /// Rules and Comments each map to 4096-character columns.
        /// </summary>
        [Size(4096)]
        public string Rules {
            get { return rules; }
            set { SetPropertyValue<string>("Rules", ref rules, value); }
        }

        [Size(4096)]
        public string Comments {
            get { return comments; }
            set { SetPropertyValue<string>("Comments", ref comments, value); }
        }

        [Association("Requisition-ReferralPrograms", typeof(Requisition))]
        public Requisition Requisition {
            get { return requisition; }
            set { SetPropertyValue<Requisition>("Requisition", ref requisition, value); }
        }
        #endregion
        public override void AfterConstruction() {
            base.AfterConstruction();
        }
    }
}
