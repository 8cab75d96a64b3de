/*
 * Defines a named interview room as a lookup record under Recruitment navigation, captioned by
 * Name. InterviewEvent refers to it one way, so a room holds no list of its events.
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
    public class InterviewRoom : BaseObject {

        private string name;
        private string description;

        public InterviewRoom(Session session)
            : base(session) {
        }

        #region Properties

        /// <summary>
        /// Saving is refused while Name is empty; Description stays optional.
        /// </summary>
        [RuleRequiredField("RuleRequiredField for InterviewRoom.Name", DefaultContexts.Save)]
        public string Name {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }

        public string Description {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }
        #endregion
    }
}
