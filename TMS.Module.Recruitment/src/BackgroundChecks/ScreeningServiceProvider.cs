/*
 * Defines a screening service provider record listed under the Background Checks navigation group.
 * DefaultClassOptions exposes it for listing and editing. It holds a required name, used as the
 * caption, plus free-text email, phone, fax and description.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;

using TMS.Module.Recruitment.Candidates;

namespace TMS.Module.Recruitment.BackgroundChecks {
    [NavigationItem("Background Checks")]
    [DefaultClassOptions]
    [DefaultProperty("Name")]
    public class ScreeningServiceProvider : BaseObject { 

        private string name;
        private string email;
        private string phone;
        private string fax;
        private string description;

        public ScreeningServiceProvider(Session session)
            : base(session) {
        }

        #region Properties
        /// <summary>
        /// The rule runs in the Save context, so a provider with an empty Name can be edited but
        /// cannot be committed.
        /// </summary>
        [RuleRequiredField("RuleRequiredField for ScreeningServiceProvider.Name", DefaultContexts.Save)]
        public string Name {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }

        /// <summary>
        /// Email, phone and fax are plain strings with no format validation.
        /// </summary>
        public string Email {
            get { return email; }
            set { SetPropertyValue<string>("Email", ref email, value); }
        }

        public string Phone {
            get { return phone; }
            set { SetPropertyValue<string>("Phone", ref phone, value); }
        }

        public string Fax {
            get { return fax; }
            set { SetPropertyValue<string>("Fax", ref fax, value); }
        }

        public string Description {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }
        #endregion
    }
}
