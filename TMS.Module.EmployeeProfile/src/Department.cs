/*
 * Persistent XPO object with a title and an office, listed under the Employees navigation group;
 * Title is its default property, so it labels the object and is what ImportDataForm matches
 * reference cells against.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.EmployeeProfile {
    [DefaultClassOptions]
    [NavigationItem("Employees")]
    [DefaultProperty("Title")]
    public class Department : BaseObject
    {
        private string title;
        public string Title
        {
            get { return title; }
            set { SetPropertyValue<string>("Title", ref title, value); }
        }

        private string office;
        public string Office
        {
            get { return office; }
            set { SetPropertyValue<string>("Office", ref office, value); }
        }

        public Department(Session session) : base(session) { }
    }
}
