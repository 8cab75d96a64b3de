/*
 * Holds one line of a job offer: a description, a decimal amount, a pay frequency and a
 * JobOfferItemType. Items attach to a JobOffer through the JobOffer-JobOfferItems association. The
 * type is a one-way reference to a lookup record. No defaults are set, so a new item starts with a
 * zero amount and the zero PayFrequency value.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;

using TMS.Module;

namespace TMS.Module.Recruitment {
    [DefaultProperty("Description")]
    public class JobOfferItem : BaseObject {

        private string description;
        private decimal amount;
        private JobOffer jobOffer;
        private PayFrequency payFrequency;
        private JobOfferItemType jobOfferItemType;

        public JobOfferItem(Session session)
            : base(session) {
        }

        #region Properties

        /// <summary>
        /// Not required, so an item may be saved without any description text.
        /// </summary>
        public string Description {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }

        /// <summary>
        /// Amount and PayFrequency are stored separately; nothing here converts the amount between
        /// frequencies.
        /// </summary>
        public decimal Amount {
            get { return amount; }
            set { SetPropertyValue<decimal>("Amount", ref amount, value); }
        }

        [Association("JobOffer-JobOfferItems", typeof(JobOffer))]
        public JobOffer JobOffer {
            get { return jobOffer; }
            set { SetPropertyValue<JobOffer>("JobOffer", ref jobOffer, value); }
        }

        public PayFrequency PayFrequency {
            get { return payFrequency; }
            set { SetPropertyValue<PayFrequency>("PayFrequency", ref payFrequency, value); }
        }

        public JobOfferItemType JobOfferItemType {
            get { return jobOfferItemType; }
            set { SetPropertyValue<JobOfferItemType>("JobOfferItemType", ref jobOfferItemType, value); }
        }
        #endregion
        public override void AfterConstruction() {
            base.AfterConstruction();
        }
    }
}
