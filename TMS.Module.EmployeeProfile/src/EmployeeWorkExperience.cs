/*
 * Persists one prior job of an employee: title, employer, description, comments, and start and end
 * dates. It is attached to an Employee through the Employee-EmployeeWorkExperiences association
 * and shown in lookups by JobTitle. There are no defaults and no required fields, so any field may
 * be empty when saved.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;
using System.ComponentModel;
using DevExpress.ExpressApp.Editors;

namespace TMS.Module.EmployeeProfile {
    [DefaultProperty("JobTitle")]
    public class EmployeeWorkExperience : BaseObject
    {
        public EmployeeWorkExperience(Session session) : base(session) { }
        private string jobTitle;
        private string employer;
        private string description;
        private string comments;
        private DateTime dateStarted;
        private DateTime dateEnded;
        private Employee employee;

        public string JobTitle
        {
            get { return jobTitle; }
            set { SetPropertyValue<string>("JobTitle", ref jobTitle, value); }
        }
        public string Employer
        {
            get { return employer; }
            set { SetPropertyValue<string>("Employer", ref employer, value); }
        }
        public string Description
        {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }
        /// <summary>
        /// Comments hold up to 4096 characters, while the other strings use XPO's default size.
        /// </summary>
        [Size(4096)]
        public string Comments
        {
            get { return comments; }
            set { SetPropertyValue<string>("Comments", ref comments, value); }
        }
        public DateTime DateStarted
        {
            get { return dateStarted; }
            set { SetPropertyValue("DateStarted", ref dateStarted, value); }
        }
        
        /// <summary>
        /// An unset DateEnded holds DateTime.MinValue, not null.
        /// </summary>
        public DateTime DateEnded
        {
            get { return dateEnded; }
            set { SetPropertyValue("DateEnded", ref dateEnded, value); }
        }
        /// <summary>
        /// Other end of Employee.EmployeeWorkExperiences; setting it adds this record to that
        /// employee's collection.
        /// </summary>
        [Association("Employee-EmployeeWorkExperiences", typeof(Employee))]
        public Employee Employee
        {
            get { return employee; }
            set { SetPropertyValue<Employee>("Employee", ref employee, value); }
        }
    }
}
