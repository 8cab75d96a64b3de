/*
 * Persistent XPO object with a Title, referenced by Candidate.Position; Title is the default
 * property, so it labels the object and ImportDataForm matches reference cells against it.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.EmployeeProfile {
    [DefaultClassOptions]
    [NavigationItem("Employees")]
    [DefaultProperty("Title")]
    public class Position : BaseObject
    {
        private string title;
        public string Title
        {
            get { return title; }
            set { SetPropertyValue<string>("Title", ref title, value); }
        }

        public Position(Session session) : base(session) { }
    }
}
