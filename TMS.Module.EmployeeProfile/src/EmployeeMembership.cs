/*
 * Persists an employee's membership record: title, description, membership and membership type,
 * ownership type, amount, and commencement and renewal dates. Each record belongs to one Employee
 * through the Employee-EmployeeMemberships association. Saving requires a non-empty Title, and new
 * records start with Individual ownership, set in AfterConstruction.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Editors;
using System.ComponentModel;
namespace TMS.Module.EmployeeProfile {
    /// <summary>
    /// Lookups show Title, the one field that validation requires.
    /// </summary>
    [DefaultProperty("Title")]
    public class EmployeeMembership : BaseObject
    {
        public EmployeeMembership(Session session) : base(session) { }
        private string title;
        private string description;
        private Employee employee;
        private Membership membership;
        private MembershipType membershipType;
        private OwnershipType ownershipType;
        private decimal amount;
        private DateTime dateCommenced;
        private DateTime dateRenewal;

        /// <summary>
        /// Save validation rejects the record while Title is null or empty, so a membership cannot
        /// be stored without one.
        /// </summary>
        [RuleRequiredField("RuleRequiredField for EmployeeMembership.Title", DefaultContexts.Save)]
        public string Title
        {
            get { return title; }
            set { SetPropertyValue<string>("Title", ref title, value); }
        }
        public string Description
        {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }
         /// <summary>
         /// Pairs with Employee.EmployeeMemberships; XPO keeps both ends in step when either is
         /// changed.
         /// </summary>
         [Association("Employee-EmployeeMemberships", typeof(Employee))]
        public Employee Employee {
            get { return employee; }
            set { SetPropertyValue<Employee>("Employee", ref employee, value); }
        }
        public Membership Membership
        {
            get { return membership; }
            set { SetPropertyValue<Membership>("Membership", ref membership, value); }
        }
        public MembershipType MembershipType
        {
            get { return membershipType; }
            set { SetPropertyValue<MembershipType>("MembershipType", ref membershipType, value); }
        }
        public OwnershipType OwnershipType
        {
            get { return ownershipType; }
            set { SetPropertyValue<OwnershipType>("OwnershipType", ref ownershipType, value); }
        }

        public decimal Amount
        {
            get { return amount; }
            set { SetPropertyValue("Amount", ref amount, value); }
        }

        public DateTime DateCommenced
        {
            get { return dateCommenced; }
            set { SetPropertyValue("DateCommenced", ref dateCommenced, value); }
        }
       
        /// <summary>
        /// Left unset, DateRenewal holds DateTime.MinValue.
        /// </summary>
        public DateTime DateRenewal
        {
            get { return dateRenewal; }
            set { SetPropertyValue("DateRenewal", ref dateRenewal, value); }
        }

        /// <summary>
        /// Runs only on creation, so loaded memberships keep their stored OwnershipType. Base
        /// initialisation is called first.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            OwnershipType = OwnershipType.Individual;
        }
    }
}
