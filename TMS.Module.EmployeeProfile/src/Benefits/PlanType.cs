/*
 * Defines a persisted benefit plan type that appears under the Employees navigation group and is
 * shown in lookups by its Name. Both setters go through SetPropertyValue, so edits raise change
 * notification and mark the object modified.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;

namespace TMS.Module.EmployeeProfile.Benefits {
    [DefaultClassOptions]
    [NavigationItem("Employees")]
    [DefaultProperty("Name")]
    public class PlanType : BaseObject {
        public PlanType(Session session) : base(session) { }
        private string name;
        private string description;

        /// <summary>
        /// Save validation blocks storing a plan type whose Name is empty.
        /// </summary>
        [RuleRequiredField("RuleRequiredField for PlanType.Name", DefaultContexts.Save)]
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
