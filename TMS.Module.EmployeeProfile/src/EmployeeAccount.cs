/*
 * Persists one account or transaction entry owned by an Employee through the
 * Employee-EmployeeAccounts association, holding a number, description, amount and two enum
 * classifications. AfterConstruction gives new entries default TransactionType and AccountType
 * values, while records loaded from storage keep their stored values.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Editors;
using System.ComponentModel;
namespace TMS.Module.EmployeeProfile {
    /// <summary>
    /// Lookups and captions show the account number.
    /// </summary>
    [DefaultProperty("AccountNum")]
    public class EmployeeAccount : BaseObject
    {
        public EmployeeAccount(Session session) : base(session) { }
        private string accountNum;
        private string description;
        private decimal amount;
        private Employee employee;
        private TransactionType transactionType;
        public string AccountNum
        {
            get { return accountNum; }
            set { SetPropertyValue<string>("AccountNum", ref accountNum, value); }
        }
        public string Description
        {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }
        public decimal Amount
        {
            get { return amount; }
            set { SetPropertyValue("Amount", ref amount, value); }
        }
        /// <summary>
        /// Other end of Employee.EmployeeAccounts; setting it adds the entry to that employee's
        /// collection.
        /// </summary>
        [Association("Employee-EmployeeAccounts", typeof(Employee))]
        public Employee Employee
        {
            get { return employee; }
            set { SetPropertyValue<Employee>("Employee", ref employee, value); }
        }

        public TransactionType TransactionType
        {
            get { return transactionType; }
            set { SetPropertyValue<TransactionType>("TransactionType", ref transactionType, value); }
        }

        private AccountType accountType;
        public AccountType AccountType
        {
            get { return accountType; }
            set { SetPropertyValue<AccountType>("AccountType", ref accountType, value); }
        }

        /// <summary>
        /// AfterConstruction runs only for newly created objects, so these defaults never overwrite
        /// loaded data. Both values go through property setters, so change notification fires.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();

            TransactionType = TransactionType.Blank;
            AccountType = AccountType.Saving;
        }


    }
}
