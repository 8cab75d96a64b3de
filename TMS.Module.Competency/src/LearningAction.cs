/*
 * Describes a learning action with a title, description, license note, start and end dates, an
 * ActivityType, and a creation date stamped on first save. It bridges plans and material. On one
 * side it has a many-to-many association with CompetenceDevelopmentPlan, and on the other a
 * many-to-many association with LearningResource; each association is named the same on both
 * classes. Navigation therefore runs from Competence to plan to action to resource.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;


namespace TMS.Module.Competency {
    [NavigationItem("Competency")]
    [DefaultClassOptions]
    public class LearningAction : BaseObject {
        public LearningAction(Session session) : base(session) { }

        string title;
        [RuleRequiredField("RuleRequiredField for LearningAction.Title", DefaultContexts.Save)]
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
        /// Capped at 1000 characters, shorter than the 4096 allowed for Description.
        /// </summary>
        [Size(1000)]
        public string License {
            get { return license; }
            set { SetPropertyValue<string>("License", ref license, value); }
        }
        string license;
        /// <summary>
        /// DateTime is a value type, so an action that is never given dates holds DateTime.MinValue
        /// for both, and the two dates are stored independently.
        /// </summary>
        public DateTime StartDate {
            get { return startDate; }
            set { SetPropertyValue<DateTime>("StartDate", ref startDate, value); }
        }
        DateTime startDate;
        public DateTime EndDate {
            get { return endDate; }
            set { SetPropertyValue<DateTime>("EndDate", ref endDate, value); }
        }
        DateTime endDate;
        public bool IsShared {
            get { return isShared; }
            set { SetPropertyValue<bool>("IsShared", ref isShared, value); }
        }
        bool isShared;
        [Persistent("CreatedDate")]
        DateTime _CreatedDate;
        [PersistentAlias("_CreatedDate")]
        public DateTime CreatedDate {
            get {
                return _CreatedDate;
            }
        }

        /// <summary>
        /// A new action starts as Information, the enum's first member, until another kind is
        /// chosen.
        /// </summary>
        public ActivityType ActivityType
        {
            get { return activityType; }
            set { SetPropertyValue<ActivityType>("ActivityType", ref activityType, value); }
        }
        ActivityType activityType;

        [Association("LearningAction-CompetenceDevelopmentPlan", typeof(CompetenceDevelopmentPlan))]
        public XPCollection<CompetenceDevelopmentPlan> CompetenceDevelopmentPlans {
            get { return GetCollection<CompetenceDevelopmentPlan>("CompetenceDevelopmentPlans"); }
        }

        [Association("LearningResource-LearningAction", typeof(LearningResource))]
        public XPCollection<LearningResource> LearningResources {
            get { return GetCollection<LearningResource>("LearningResources"); }
        }

        /// <summary>
        /// Stamps the date of the first save, with no time part; later saves keep it.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();
            // Uses the local date of the machine that runs the save.
            if (Session.IsNewObject(this))
            {
                _CreatedDate = DateTime.Today;
            }
        }
    }
}
