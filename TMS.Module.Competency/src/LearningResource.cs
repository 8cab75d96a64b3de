/*
 * Describes a piece of learning material, either web or file according to ResourceType, with a
 * license note, validity dates, a sharing flag and a creation date stamped once. Its
 * LearningActions collection pairs with LearningAction.LearningResources under one association
 * name. A resource can therefore be reused by many actions, and an action can list many resources.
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
    public class LearningResource : BaseObject {
        public LearningResource(Session session) : base(session) { }

        string title;
        [RuleRequiredField("RuleRequiredField for LearningResource.Title", DefaultContexts.Save)]
        public string Title
        {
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
        /// Limited to 1000 characters, matching LearningAction.License.
        /// </summary>
        [Size(1000)]
        public string License { 
            get { return license; } 
            set { SetPropertyValue<string>("License", ref license, value); } }
        string license;
        /// <summary>
        /// Both dates default to DateTime.MinValue when they are never assigned.
        /// </summary>
        public DateTime StartDate {
            get { return startDate; } 
            set { SetPropertyValue<DateTime>("StartDate", ref startDate, value); } }
        DateTime startDate;
        public DateTime EndDate {
            get { return endDate; } 
            set { SetPropertyValue<DateTime>("EndDate", ref endDate, value); } }
        DateTime endDate;
        /// <summary>
        /// Defaults to Web, the enum's first member, so a new resource counts as a web resource
        /// until File is picked.
        /// </summary>
        public ResourceType ResourceType {
            get { return resourceType; } 
            set { SetPropertyValue<ResourceType>("ResourceType", ref resourceType, value); } }
        ResourceType resourceType;
        public bool IsShared {
            get { return isShared; } 
            set { SetPropertyValue<bool>("IsShared", ref isShared, value); } }
        bool isShared;
        /// <summary>
        /// Private persisted field behind the setter-less CreatedDate alias; only OnSaving assigns
        /// it.
        /// </summary>
        [Persistent("CreatedDate")]
        DateTime _CreatedDate;
        [PersistentAlias("_CreatedDate")]
        public DateTime CreatedDate {
            get {
                return _CreatedDate;
            }
        }

        [Association("LearningResource-LearningAction",typeof(LearningAction))]
        public XPCollection<LearningAction> LearningActions {
            get { return GetCollection<LearningAction>("LearningActions"); }
        }

        /// <summary>
        /// Stamps the date of the first save, with no time part; later saves keep it.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();
            // The new-object test keeps DateTime.Today from overwriting the stamp on every later
            // save.
            if (Session.IsNewObject(this))
            {
                _CreatedDate = DateTime.Today;
            }
        }
    }
}
