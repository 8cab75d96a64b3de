/*
 * Stores a short description and longer comments for an appraisal, linked through the
 * Appraisal-AppraisalNotes association so the appraisal's note collection and this reference stay
 * paired.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.Performance.Appraisals
{
    /// <summary>
    /// Description is the value shown when a note appears as a reference or in a lookup.
    /// </summary>
    [DefaultProperty("Description")]
    public class AppraisalNote : BaseObject
    {
        private string description;
        private string comments;
        protected Appraisal appraisal;

        public AppraisalNote(Session session)
            : base(session)
        {
        }

        public string Description
        {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }

        /// <summary>
        /// Comments gets a 4096-character database column.
        /// </summary>
        [Size(4096)]
        public string Comments
        {
            get { return comments; }
            set { SetPropertyValue<string>("Comments", ref comments, value); }
        }

        [Persistent]
        [Association("Appraisal-AppraisalNotes")]
        public Appraisal Appraisal
        {
            get { return appraisal; }
            set { SetPropertyValue<Appraisal>("Appraisal", ref appraisal, value); }
        }

        /// <summary>
        /// Adds no defaults, so a new note starts with null text and no appraisal.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
    }
}
