/*
 * Named persistent XPO object listed under Employees navigation; its Name, set through
 * SetPropertyValue so XPO tracks the change, is the default display and import-matching property.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.EmployeeProfile {
    [DefaultClassOptions]
    [NavigationItem("Employees")]
    [DefaultProperty("Name")]
    public class Language : BaseObject
    {
        private string name;
        public string Name
        {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }

        public Language(Session session) : base(session) { }
    }
}
