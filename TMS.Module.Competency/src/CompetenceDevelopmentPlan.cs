/*
 * Holds a plan for developing one Competence, with a required Title, long Description and
 * LearningPath texts, a sharing flag, and a creation date that OnSaving sets once. The plan sits
 * on the many side of the Competence-CompetenceDevelopmentPlans association. It also shares a
 * many-to-many association with LearningAction, so one action can serve several plans.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;


namespace TMS.Module.Competency {
    [DefaultClassOptions]
    [NavigationItem("Competency")]
    public class CompetenceDevelopmentPlan : BaseObject {
        public CompetenceDevelopmentPlan(Session session) : base(session) { }

        string title;
        [RuleRequiredField("RuleRequiredField for CompetenceDevelopmentPlan.Title", DefaultContexts.Save)]
        public string Title {
            get { return title; }
            set { SetPropertyValue<string>("Title", ref title, value); }
        }
        [Size(4096)]
        public string Description {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }
        string description;
        /// <summary>
        /// Free text of up to 4096 characters, the same width as Description.
        /// </summary>
        [Size(4096)]
        public string LearningPath {
            get { return learningPath; }
            set { SetPropertyValue<string>("LearningPath", ref learningPath, value); }
        }
        string learningPath;
        public bool IsShared {
            get { return isShared; }
            set { SetPropertyValue<bool>("IsShared", ref isShared, value); }
        }
        bool isShared;
        /// <summary>
        /// Only OnSaving writes this field, and the read-only CreatedDate alias exposes it, so it
        /// stays DateTime.MinValue until the first save.
        /// </summary>
        [Persistent("CreatedDate")]
        DateTime _CreatedDate;
        [PersistentAlias("_CreatedDate")]
        public DateTime CreatedDate {
            get {
                return _CreatedDate;
            }
        }
        /// <summary>
        /// This is the single-reference side of the association whose collection side is
        /// Competence.CompetenceDevelopmentPlans; no rule requires it, so a plan may have no
        /// Competence.
        /// </summary>
        [Association("Competence-CompetenceDevelopmentPlans", typeof(Competence))]
        public Competence Competence
        {
            get { return competence; }
            set { SetPropertyValue<Competence>("Competence", ref competence, value); }
        }
        Competence competence;

        [Association("LearningAction-CompetenceDevelopmentPlan", typeof(LearningAction))]
        public XPCollection<LearningAction> LearningActions
        {
            get { return GetCollection<LearningAction>("LearningActions"); }
        }

        /// <summary>
        /// Stamps the date of the first save, with no time part; later saves keep it.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();
            // Checked after base.OnSaving, so an edit to an existing plan never moves its date.
            if (Session.IsNewObject(this))
            {
                _CreatedDate = DateTime.Today;
            }
        }
    }
}
