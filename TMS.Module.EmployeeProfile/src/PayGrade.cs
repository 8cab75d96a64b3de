/*
 * Defines a named pay grade with an optional description. It is persisted by XPO and listed in the
 * application's navigation under "Employees". Name is required when the object is saved.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.Base.General;

namespace TMS.Module.EmployeeProfile {
    /// <summary>
    /// DefaultClassOptions makes the class available in the application's default views.
    /// NavigationItem places its list under the "Employees" group.
    /// </summary>
    [DefaultClassOptions]
	[NavigationItem("Employees")]
    public class PayGrade : DevExpress.Persistent.BaseImpl.BaseObject 
    {
        private string name;
        /// <summary>
        /// The rule fires only in the Save context, so a PayGrade can be edited with an empty Name,
        /// but it cannot be committed that way.
        /// </summary>
        [RuleRequiredField("RuleRequiredField for PayGrade.Name", DefaultContexts.Save)]
        public string Name
        {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }

        private string description;
        public string Description
        {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }

        /// <summary>
        /// This constructor sits after the properties; order has no effect.
        /// </summary>
        public PayGrade(Session session) : base(session) { }

    }    
}
