/*
 * A lookup record naming a review status, listed under the Performance navigation group and
 * creatable through the default class options. Name is the value that identifies a record in
 * lookups.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using System.ComponentModel;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.Base;

namespace TMS.Module.Performance.Appraisals
{
    [NavigationItem("Performance")]
    [DefaultProperty("Name")]
    [DefaultClassOptions]
    public class ReviewStatus : BaseObject
    {
        private string name;
        private string description;

        public ReviewStatus(Session session)
            : base(session)
        {
        }

        /// <summary>
        /// Saving fails validation while Name is null or empty; Description stays optional.
        /// </summary>
        [RuleRequiredField("RuleRequiredField for ReviewStatus.name", DefaultContexts.Save)]
        public string Name
        {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }

        public string Description
        {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }
    }
}
