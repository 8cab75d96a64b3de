/*
 * Persistent XPO object carrying a Name, grouped under Employees navigation; DefaultProperty makes
 * Name its label and the value reference cells are matched against on import.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.EmployeeProfile {
    [DefaultClassOptions]
    [NavigationItem("Employees")]
    [DefaultProperty("Name")]
    public class Membership : BaseObject
    {
        private string name;
        public string Name
        {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }

        public Membership(Session session) : base(session) { }
    }
}
