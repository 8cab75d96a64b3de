/*
 * Stores a beneficiary as a Person subtype that belongs to one Employee through the
 * "Employee-EmployeeBeneficiaries" association. Its Relationship starts out as Mother. Each setter
 * goes through SetPropertyValue, so the XPO session tracks the change and writes it on save.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using System.ComponentModel;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.Base.General;
using DevExpress.Data.Filtering;

namespace TMS.Module.EmployeeProfile.Benefits {
    [DefaultProperty("FullName")]
    public class EmployeeBeneficiary : Person
    {
        private Relationship relationship;
        public Relationship Relationship
        {
            get { return relationship; }
            set { SetPropertyValue<Relationship>("Relationship", ref relationship, value); }
        }

        private Employee employee;
        [Association("Employee-EmployeeBeneficiaries", typeof(Employee))]
        public Employee Employee
        {
            get { return employee; }
            set { SetPropertyValue<Employee>("Employee", ref employee, value); }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // AfterConstruction runs only for objects newly created in code, not for ones loaded
            // from the database, so stored rows keep their saved Relationship. Assigning the field
            // bypasses the property's change notification.
            relationship = Relationship.Mother;
        }

        public EmployeeBeneficiary(Session session) : base(session) { }

    }
}
