/*
 * Persists one language an employee knows, with a proficiency, years of experience and comments.
 * It is attached to an Employee through the Employee-EmployeeLanguages association. Lookups show
 * its Description, and AfterConstruction presets the proficiency only for newly created records.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;
using System.ComponentModel;

namespace TMS.Module.EmployeeProfile
{
    [DefaultProperty("Description")]
    public class EmployeeLanguage : BaseObject
    {
        public EmployeeLanguage(Session session) : base(session) { }

        private string description;
        private string comments;
        private double yearsExperience;
        private Employee employee;
        private Language language;
        private LanguageProficiency languageProficiency;

        public string Description
        {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }
           
        /// <summary>
        /// Comments allow up to 4096 characters.
        /// </summary>
        [Size(4096)]
        public string Comments
        {
            get { return comments; }
            set { SetPropertyValue<string>("Comments", ref comments, value); }
        }
        public double YearsExperience
        {
            get { return yearsExperience; }
            set { SetPropertyValue<double>("YearsExperience", ref yearsExperience, value); }
        }
         /// <summary>
         /// Pairs with Employee.EmployeeLanguages; both ends must keep the same association name.
         /// </summary>
         [Association("Employee-EmployeeLanguages", typeof(Employee))]
        public Employee Employee {
            get { return employee; }
            set { SetPropertyValue<Employee>("Employee", ref employee, value); }
        }
        public Language Language
        {
            get { return language; }
            set { SetPropertyValue<Language>("Language", ref language, value); }
        }
        public LanguageProficiency LanguageProficiency
        {
            get { return languageProficiency; }
            set { SetPropertyValue<LanguageProficiency>("LanguageProficiency", ref languageProficiency, value); }
        }

        /// <summary>
        /// Called only when a new object is created, not when one is loaded, so stored
        /// proficiencies are untouched and new rows start at Speak.
        /// </summary>
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            LanguageProficiency = LanguageProficiency.Speak;
        }
    }
}
