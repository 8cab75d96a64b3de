/*
 * Persistent XPO object with a Name, grouped under Recruitment navigation and referenced by
 * Requisition.Status; Name is the default property used for display and CSV reference matching.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.Recruitment {
    [DefaultClassOptions]
    [NavigationItem("Recruitment")]
    [DefaultProperty("Name")]
    public class RequisitionStatus : BaseObject {
        private string name;

        public RequisitionStatus(Session session) : base(session) { }

        public string Name {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }
    }
}
