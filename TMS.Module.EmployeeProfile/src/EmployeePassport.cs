/*
 * Persists a passport or travel document held by an employee: number, description, comments,
 * issue, expiry and review dates, citizenship and passport type. It is linked to an Employee
 * through the Employee-EmployeePassports association. Lookups show PassportNum, and
 * AfterConstruction sets the passport type for newly created records only.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using System.Drawing;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp;
using System.ComponentModel;
namespace TMS.Module.EmployeeProfile {
    [DefaultProperty("PassportNum")]
    public class EmployeePassport : BaseObject
    {
        public EmployeePassport(Session session) : base(session) { }
        private string passportNum;
        private string description;
        private string comments;
        private DateTime dateIssued;
        private DateTime dateExpired;
        private DateTime dateReviewed;
        private Employee employee;

        public string PassportNum
        {
            get { return passportNum; }
            set { SetPropertyValue<string>("PassportNum", ref passportNum, value); }
        }
        public string Description
        {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }
        /// <summary>
        /// Comments hold up to 4096 characters.
        /// </summary>
        [Size(4096)]
        public string Comments
        {
            get { return comments; }
            set { SetPropertyValue<string>("Comments", ref comments, value); }
        }
        /// <summary>
        /// Unset dates default to DateTime.MinValue, so a passport never given an expiry date
        /// carries that value in DateExpired.
        /// </summary>
        public DateTime DateIssued
        {
            get { return dateIssued; }
            set { SetPropertyValue("DateIssued", ref dateIssued, value); }
        }
        
        public DateTime DateExpired
        {
            get { return dateExpired; }
            set { SetPropertyValue("DateExpired", ref dateExpired, value); }
        }
       
        public DateTime DateReviewed
        {
            get { return dateReviewed; }
            set { SetPropertyValue("DateReviewed", ref dateReviewed, value); }
        }
        /// <summary>
        /// Other end of Employee.EmployeePassports; assigning here adds the passport to that
        /// employee's collection.
        /// </summary>
        [Association("Employee-EmployeePassports", typeof(Employee))]
        public Employee Employee
        {
            get { return employee; }
            set { SetPropertyValue<Employee>("Employee", ref employee, value); }
        }


        /// <summary>
        /// Typed with the fully qualified DevExpress.Persistent.BaseImpl.Country and backed by the
        /// citizenship field declared below.
        /// </summary>
        public DevExpress.Persistent.BaseImpl.Country Citizenship
        {
            get { return citizenship; }
            set { SetPropertyValue<DevExpress.Persistent.BaseImpl.Country>("Citizenship", ref citizenship, value); }
        }

        public PassportType PassportType
        {
            get { return passportType; }
            set { SetPropertyValue<PassportType>("PassportType", ref passportType, value); }
        }

        /// <summary>
        /// These backing fields are declared after their properties; their position in the class
        /// has no effect on persistence.
        /// </summary>
        private PassportType passportType;
        private DevExpress.Persistent.BaseImpl.Country citizenship;
        
        /// <summary>
        /// New records default to Visa, and loaded records keep their stored type because
        /// AfterConstruction does not run on load.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            PassportType = PassportType.Visa;
        }
    }
}
