/*
 * Extends the base Task with a Priority and a many-to-many link to employees. New tasks default to
 * Normal priority, and tasks are displayed by their Subject.
 */
using System;
using DevExpress.ExpressApp.Editors;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.EmployeeProfile
{
    [CustomAttribute("Caption", "Employee Task")]
    [DefaultClassOptions]
    [NavigationItem("Employees")]
    public class EmployeeTask : Task
    {
        public EmployeeTask(Session session) : base(session) { }

        Priority priority;

        public Priority Priority
        {
            get { return priority; }
            set { SetPropertyValue<Priority>("Priority", ref priority, value); }
        }

        /// <summary>
        /// Matches Employee.Tasks; because both sides are collections, XPO stores each pairing in
        /// an intermediate table.
        /// </summary>
        [Association("Employee-EmployeeTask", typeof(Employee))]
        public XPCollection Employees
        {
            get { return GetCollection("Employees"); }
        }
        /// <summary>
        /// Lookups and captions that call ToString show the Subject.
        /// </summary>
        public override String ToString()
        {
            return Subject;
        }
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            Priority = Priority.Normal;
        }
    }
}
