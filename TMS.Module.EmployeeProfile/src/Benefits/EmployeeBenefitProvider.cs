/*
 * Holds one benefit plan record for an employee. It covers provider and policy details, the
 * vendor's mailing address, and coverage amounts split into an employee deduction and an employer
 * deduction. Every setter writes through SetPropertyValue, so the XPO session records the change
 * and persists it when the object is saved. The Employee reference ties each record to a single
 * employee, and Name must be filled for a save to pass validation. The class only stores data; no
 * value is derived from another.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using System.ComponentModel;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.Base.General;
using DevExpress.Data.Filtering;

namespace TMS.Module.EmployeeProfile.Benefits {
    /// <summary>
    /// Name supplies the display text wherever this object is shown as a single value, such as in
    /// lookups.
    /// </summary>
    [DefaultProperty("Name")]
    public class EmployeeBenefitProvider : BaseObject
    {
        // Provider Details
        private string name;
        /// <summary>
        /// Validation checks this rule in the Save context only, so an object with an empty Name
        /// can exist in memory but is rejected when it is committed.
        /// </summary>
        [RuleRequiredField("RuleRequiredField for EmployeeBenefitProvider.Name", DefaultContexts.Save)]
        public string Name
        {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }

        /// <summary>
        /// PlanType is a reference to another persisted object, stored as a link to that row.
        /// Updater seeds a "Medical" PlanType for it.
        /// </summary>
        private PlanType planType;
        public PlanType PlanType
        {
            get { return planType; }
            set { SetPropertyValue<PlanType>("PlanType", ref planType, value); }
        }

        /// <summary>
        /// The three DateTime fields are non-nullable, so an unset date holds DateTime.MinValue
        /// rather than null. No rule in this class relates the effective, start and end dates to
        /// each other.
        /// </summary>
        private DateTime effectiveDate;
        public DateTime EffectiveDate
        {
            get { return effectiveDate; }
            set { SetPropertyValue<DateTime>("EffectiveDate", ref effectiveDate, value); }
        }

        private DateTime startDate;
        public DateTime StartDate
        {
            get { return startDate; }
            set { SetPropertyValue<DateTime>("StartDate", ref startDate, value); }
        }

        private DateTime endDate;
        public DateTime EndDate
        {
            get { return endDate; }
            set { SetPropertyValue<DateTime>("EndDate", ref endDate, value); }
        }

        private string physician;
        public string Physician
        {
            get { return physician; }
            set { SetPropertyValue<string>("Physician", ref physician, value); }
        }

        private string policyNumber;
        public string PolicyNumber
        {
            get { return policyNumber; }
            set { SetPropertyValue<string>("PolicyNumber", ref policyNumber, value); }
        }

        private string vendor;
        public string Vendor
        {
            get { return vendor; }
            set { SetPropertyValue<string>("Vendor", ref vendor, value); }
        }

        // Vendor Details
        private string address1;
        public string Address1
        {
            get { return address1; }
            set { SetPropertyValue<string>("Address1", ref address1, value); }
        }

        private string address2;
        public string Address2
        {
            get { return address2; }
            set { SetPropertyValue<string>("Address2", ref address2, value); }
        }

        private string city;
        public string City
        {
            get { return city; }
            set { SetPropertyValue<string>("City", ref city, value); }
        }

        /// <summary>
        /// State and Country reference lookup objects rather than holding text, so changing a
        /// country's name updates every vendor address that points to it.
        /// </summary>
        private State state;
        public State State
        {
            get { return state; }
            set { SetPropertyValue<State>("State", ref state, value); }
        }

        private string postcode;
        public string Postcode
        {
            get { return postcode; }
            set { SetPropertyValue<string>("Postcode", ref postcode, value); }
        }

        private Country country;
        public Country Country
        {
            get { return country; }
            set { SetPropertyValue<Country>("Country", ref country, value); }
        }

        // Health Plan Coverage Details
        private bool isPatient;
        public bool IsPatient
        {
            get { return isPatient; }
            set { SetPropertyValue<bool>("IsPatient", ref isPatient, value); }
        }

        /// <summary>
        /// Both deduction amounts are decimal and start at 0 on a new object. They are stored
        /// independently, and no total is computed here.
        /// </summary>
        private decimal employeeDeduction;
        public decimal EmployeeDeduction
        {
            get { return employeeDeduction; }
            set { SetPropertyValue<decimal>("EmployeeDeduction", ref employeeDeduction, value); }
        }

        private decimal employerDeduction;
        public decimal EmployerDeduction
        {
            get { return employerDeduction; }
            set { SetPropertyValue<decimal>("EmployerDeduction", ref employerDeduction, value); }
        }

        private string comments;
        /// <summary>
        /// Size(4096) widens the Comments column beyond XPO's default string length, so longer free
        /// text fits without truncation.
        /// </summary>
        [Size(4096)]
        public string Comments
        {
            get { return comments; }
            set { SetPropertyValue<string>("Comments", ref comments, value); }
        }

        private Employee employee;
        /// <summary>
        /// The association name pairs this reference with the matching collection on Employee. Both
        /// ends must use the identical string for XPO to keep them in sync when Employee is
        /// assigned.
        /// </summary>
        [Association("Employee-EmployeeBenefitProviders", typeof(Employee))]
        public Employee Employee
        {
            get { return employee; }
            set { SetPropertyValue<Employee>("Employee", ref employee, value); }
        }

        public EmployeeBenefitProvider(Session session) : base(session) { }

    }
}
