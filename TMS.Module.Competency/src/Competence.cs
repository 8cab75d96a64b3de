/*
 * Holds a named competence classified by one CompetenceType. It is linked many-to-many with
 * CompetenceProfile, because both classes name the "Competence-CompetenceProfile" association, and
 * one-to-many with CompetenceDevelopmentPlan, where each plan refers to a single Competence. On a
 * new object's first save, OnSaving copies the current security user's Oid, as text, into a
 * private persisted field. CreatedBy exposes that field read-only, so no caller can set the
 * creator directly.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp;

namespace TMS.Module.Competency {
    [DefaultClassOptions]
    [NavigationItem("Competency")]
    public class Competence : BaseObject {
        public Competence(Session session) : base(session) { }

        string name;
        /// <summary>
        /// Checked in the Save context, so a Competence with an empty Name fails validation when it
        /// is committed.
        /// </summary>
        [RuleRequiredField("RuleRequiredField for Competence.Name", DefaultContexts.Save)]
        public string Name
        {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }
        [Size(4096)]
        public string Description {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }
        string description;

        public CompetenceType CompetenceType
        {
            get { return competenceType; }
            set { SetPropertyValue<CompetenceType>("CompetenceType", ref competenceType, value); }
        }
        CompetenceType competenceType;

        /// <summary>
        /// The field stays private but is mapped to the CreatedBy column; the PersistentAlias below
        /// lets queries and views use CreatedBy while giving it no setter.
        /// </summary>
        [Persistent("CreatedBy")]
        string _CreatedBy;
        [PersistentAlias("_CreatedBy")]
        public string CreatedBy
        {
            get
            {
                return _CreatedBy;
            }
        }

        [Association("Competence-CompetenceProfile", typeof(CompetenceProfile))]
        public XPCollection<CompetenceProfile> CompetenceProfiles {
            get { return GetCollection<CompetenceProfile>("CompetenceProfiles"); }
        }
        [Association("Competence-CompetenceDevelopmentPlans", typeof(CompetenceDevelopmentPlan))]
        public XPCollection<CompetenceDevelopmentPlan> CompetenceDevelopmentPlans {
            get { return GetCollection<CompetenceDevelopmentPlan>("CompetenceDevelopmentPlans"); }
        }

        /// <summary>
        /// Records the current security user of this session on the first save. If no user is
        /// found, for example during a database update, the existing value is kept.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();

            // Only the first save records the user; later saves by others keep the creator.
            User _createdBy = Session.GetObjectByKey<User>(SecuritySystem.CurrentUserId);

            if (_createdBy != null && Session.IsNewObject(this))
            {
                // Stores the user's key in its string form, not the user's name and not a
                // reference to the User row.
                _CreatedBy = _createdBy.Oid.ToString();
            }
        }
    }
}
