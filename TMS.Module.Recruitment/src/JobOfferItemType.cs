/*
 * Defines a named category for job offer items, kept as its own record under Recruitment
 * navigation so JobOfferItem can point to it. Name is the caption and is required on save.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;

using TMS.Module;

namespace TMS.Module.Recruitment {
    [DefaultClassOptions]
    [DefaultProperty("Name")]
    [NavigationItem("Recruitment")]
    public class JobOfferItemType : BaseObject {

        private string name;
        private string description;

        public JobOfferItemType(Session session)
            : base(session) {
        }

        #region Properties

        [RuleRequiredField("RuleRequiredField for JobOfferItemType.Name", DefaultContexts.Save)]
        public string Name {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }

        /// <summary>
        /// Optional free text with no validation.
        /// </summary>
        public string Description {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }
        #endregion
    }
}
