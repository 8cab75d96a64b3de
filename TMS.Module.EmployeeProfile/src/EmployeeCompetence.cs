/*
 * Persists one competence an employee holds: the competence, its level, years of experience and
 * free-text comments. It is linked to the owning Employee through the Employee-EmployeeCompetences
 * association. New records get their starting level in AfterConstruction, and every other value is
 * set through SetPropertyValue.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using System.Drawing;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base.General;
using DevExpress.ExpressApp;
using TMS.Module.Competency;

namespace TMS.Module.EmployeeProfile {
    public class EmployeeCompetence : BaseObject
    {
        public EmployeeCompetence(Session session) : base(session) { }

        private string comments;
        private double yearsExperience;
        private Employee employee;
        private Competence competencyType;
        private CompetenceLevel competenceLevel;

        /// <summary>
        /// Stored with room for 4096 characters.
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
        /// Pairs with Employee.EmployeeCompetences; assigning an employee here adds this record to
        /// that employee's collection.
        /// </summary>
        [Association("Employee-EmployeeCompetences", typeof(Employee))]
        public Employee Employee
        {
            get { return employee; }
            set { SetPropertyValue<Employee>("Employee", ref employee, value); }
        }

        /// <summary>
        /// Named CompetencyType but typed Competence; the stored column follows the property name.
        /// </summary>
        public Competence CompetencyType
        {
            get { return competencyType; }
            set { SetPropertyValue<Competence>("CompetencyType", ref competencyType, value); }
        }

        public CompetenceLevel CompetenceLevel
        {
            get { return competenceLevel; }
            set { SetPropertyValue<CompetenceLevel>("CompetenceLevel", ref competenceLevel, value); }
        }

        /// <summary>
        /// New records start at Beginner, so an unrated competence means the lowest level rather than
        /// an empty value.
        /// </summary>
        public override void AfterConstruction()
        {
            // Base initialisation runs first, so the default level is applied after any inherited
            // defaults.
            base.AfterConstruction();
            CompetenceLevel = CompetenceLevel.Beginner;
        }
    }
}
