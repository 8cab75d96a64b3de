/*
 * Persists a license an employee holds: its number, description, license type and start and end
 * dates. It is linked to its Employee through the Employee-EmployeeLicenses association and shown
 * in lookups by LicenseNum. There are no defaults and no required-field rule, so any field may be
 * empty when saved.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp;
using System.ComponentModel;
namespace TMS.Module.EmployeeProfile {
    [DefaultProperty("LicenseNum")] 
    public class EmployeeLicense : BaseObject
    {
        public EmployeeLicense(Session session) : base(session) { }

        private string licenseNum;
        private string description;
        private Employee employee;
        private License licenseType;
        private DateTime dateStarted;
        private DateTime dateEnded;
        
        public string LicenseNum
        {
            get { return licenseNum; }
            set { SetPropertyValue<string>("LicenseNum", ref licenseNum, value); }
        }
        public string Description
        {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }
         /// <summary>
         /// Other end of Employee.EmployeeLicenses; changing it moves the license into the new
         /// employee's collection.
         /// </summary>
         [Association("Employee-EmployeeLicenses", typeof(Employee))]
        public Employee Employee {
            get { return employee; }
            set { SetPropertyValue<Employee>("Employee", ref employee, value); }
        }
    
        public License LicenseType
        {
            get { return licenseType; }
            set { SetPropertyValue<License>("LicenseType", ref licenseType, value); }
        }

        public DateTime DateStarted
        {
            get { return dateStarted; }
            set { SetPropertyValue("DateStarted", ref dateStarted, value); }
        }
        
        /// <summary>
        /// Unset dates hold DateTime.MinValue rather than null, and callers reading an open-ended
        /// license must expect that value.
        /// </summary>
        public DateTime DateEnded
        {
            get { return dateEnded; }
            set { SetPropertyValue("DateEnded", ref dateEnded, value); }
        }
    }
}
