/*
 * Groups competences into a titled profile with a description, a sharing flag and a creation date
 * stamped once on first save. Its Competences collection and Competence.CompetenceProfiles name
 * the same association, which makes the link many-to-many: a Competence can sit in several
 * profiles, and a profile holds several competences.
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
    public class CompetenceProfile : BaseObject {
        public CompetenceProfile(Session session) : base(session) { }

        string title;
        [RuleRequiredField("RuleRequiredField for CompetenceProfile.Title", DefaultContexts.Save)]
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

        public bool IsShared {
            get { return isShared; }
            set { SetPropertyValue<bool>("IsShared", ref isShared, value); }
        }
        bool isShared;
        /// <summary>
        /// Written only by OnSaving and read through the setter-less CreatedDate alias; it holds
        /// DateTime.MinValue until the profile is first saved.
        /// </summary>
        [Persistent("CreatedDate")]
        DateTime _CreatedDate;
        [PersistentAlias("_CreatedDate")]
        public DateTime CreatedDate {
            get {
                return _CreatedDate;
            }
        }

        [Association("Competence-CompetenceProfile", typeof(Competence))]
        public XPCollection<Competence> Competences
        {
            get { return GetCollection<Competence>("Competences"); }
        }

        /// <summary>
        /// Stamps the date of the first save, with no time part; later saves keep it.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();
            // Editing and saving an existing profile leaves its date unchanged; for example, a
            // profile created yesterday keeps yesterday's date.
            if (Session.IsNewObject(this))
            {
                _CreatedDate = DateTime.Today;
            }
        }
    }
}
