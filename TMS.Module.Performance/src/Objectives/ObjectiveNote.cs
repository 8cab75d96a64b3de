/*
 * Stores a description and longer comments for an objective, joined to it through the
 * Objective-ObjectiveNotes association so the objective's ObjectiveNotes collection and this
 * reference stay in step.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.Performance.Objectives
{
    [DefaultProperty("Description")]
    public class ObjectiveNote : BaseObject
    {
        private string description;
        private string comments;
        private Objective objective;

        public ObjectiveNote(Session session)
            : base(session)
        {
        }

        public string Description
        {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }

        /// <summary>
        /// Comments gets a 4096-character database column, wider than Description's.
        /// </summary>
        [Size(4096)]
        public string Comments
        {
            get { return comments; }
            set { SetPropertyValue<string>("Comments", ref comments, value); }
        }

        /// <summary>
        /// The typeof argument names Objective as the other end, matching the typeof(ObjectiveNote)
        /// on the objective's collection.
        /// </summary>
        [Association("Objective-ObjectiveNotes", typeof(Objective))]
        public Objective Objective
        {
            get { return objective; }
            set { SetPropertyValue<Objective>("Objective", ref objective, value); }
        }

        /// <summary>
        /// Sets no defaults, so a new note has null text and no objective.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
    }
}
