/*
 * Persists an employee record that extends Person with job, pay, status and termination data.
 * Named XPO associations link it to a sub-region, tasks, competences, benefit records and other
 * child records. Every setter routes through SetPropertyValue, which stores the value and raises
 * change notification. GetCollection loads each child collection on demand, and the other class
 * pairs it with a reference or collection of the same association name. On each save, OnSaving
 * stamps the record with a Company found in the session, while ChangeHistory reads the audit trail
 * once and caches it for the life of the object.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.Data.Filtering; 
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;
using System.ComponentModel;
using TMS.Module.Competency;
using DevExpress.ExpressApp.SystemModule;
using System.Collections.ObjectModel;

namespace TMS.Module.EmployeeProfile {
	[DefaultClassOptions]
	[DefaultProperty("FullName")]
	[NavigationItem("Employees")]
	[ChartsArgumentValue(Argument = "FullName", Value = "Rating")]
	public class Employee : Person {
		string sSNo;
		// Fields...
        private SubRegionObject fRegionId;
        
        /// <summary>
        /// Pairs with SubRegionObject.Employees. EmployeeRatingByRegion filters employees by this
        /// reference, both directly and through RegionId.RegionId to reach the parent region. It is
        /// hidden from the UI and the designer.
        /// </summary>
        [Association("SubRegion-Employees")]
        [Browsable(false)]
        [MemberDesignTimeVisibility(false)]
        public SubRegionObject RegionId
        {
            get
            {
                return fRegionId;
            }
            set
            {
                SetPropertyValue<SubRegionObject>("RegionId",ref fRegionId  , value);
            }
        }
        

        
        /// <summary>
        /// Stored as a float; it is the value axis named by the chart attribute on the class.
        /// </summary>
        private float fRating;
		public float Rating
		{
			get
			{
				return fRating;
			}
			set
			{
				SetPropertyValue<float>("Rating",  ref fRating, value);
			}
		}

		/// <summary>
		/// Read-only to callers, because only OnSaving sets the value. PersistentAlias lets
		/// criteria and sorting refer to Company as if it were the stored column.
		/// </summary>
		[PersistentAlias("_Company")]
		public Company Company
		{
			get
			{
				return _Company;
			}
		}
		/// <summary>
		/// Persisted under the column name Company; the public Company property above only reads
		/// it.
		/// </summary>
		[Persistent("Company")]
		private Company _Company;

		private EmploymentStatus employmentStatus;
		private MaritalStatus maritalStatus;
		private string webPageAddress;
		private string spouseName;
		private TitleOfCourtesy titleOfCourtesy;
		private DateTime anniversary;
		private string notes;

		private Division division;
		private Department department;
		private Position position;
		private JobCategory jobCategory;
		private PayGrade payGrade;
		private Race race;
		private string location;
		private DateTime dateJoined;
		private decimal minPay;
		private decimal maxPay;
		private decimal baseSalary;
		private PayFrequency payFrequency;
		private Employee manager;
		private DateTime dateOfTermination;
		private TerminationType terminationType;
		private RehiringStatus rehiringStatus;
		private string terminationNotes;
        public Employee(Session session) : base(session) { }

        public string SSNo
        {
            get {
                return sSNo;
            }
            set {
                SetPropertyValue<string>("SSNo", ref sSNo, value);
            }
        }
        public EmploymentStatus EmploymentStatus
        {
            get { return employmentStatus; }
            set { SetPropertyValue<EmploymentStatus>("EmploymentStatus", ref employmentStatus, value); }
        }
        public MaritalStatus MaritalStatus
        {
            get { return maritalStatus; }
            set { SetPropertyValue<MaritalStatus>("MaritalStatus", ref maritalStatus, value); }
        }

        public string WebPageAddress {
            get { return webPageAddress; }
            set { SetPropertyValue<string>("WebPageAddress", ref webPageAddress, value); }
        }
        public string SpouseName {
            get { return spouseName; }
            set { SetPropertyValue<string>("SpouseName", ref spouseName, value); }
        }
        public TitleOfCourtesy TitleOfCourtesy
        {
            get { return titleOfCourtesy; }
            set { SetPropertyValue<TitleOfCourtesy>("TitleOfCourtesy", ref titleOfCourtesy, value); }
        }
        public DateTime Anniversary
        {
            get { return anniversary; }
            set { SetPropertyValue("Anniversary", ref anniversary, value); }
        }
        /// <summary>
        /// Size(4096) widens the column to 4096 characters, and TerminationNotes uses the same
        /// limit.
        /// </summary>
        [Size(4096)]
        public string Notes
        {
            get { return notes; }
            set { SetPropertyValue<string>("Notes", ref notes, value); }
        }
        /// <summary>
        /// Division, Department, Position, JobCategory, PayGrade and Race are plain references with
        /// no association, so the referenced objects keep no list of employees.
        /// </summary>
        public Division Division
        {
            get { return division; }
            set { SetPropertyValue<Division>("Division", ref division, value); }
        }
        public Department Department
        {
            get { return department; }
            set { SetPropertyValue<Department>("Department", ref department, value); }
        }
        public Position Position
        {
            get { return position; }
            set { SetPropertyValue<Position>("Position", ref position, value); }
        }
        public JobCategory JobCategory
        {
            get { return jobCategory; }
            set { SetPropertyValue<JobCategory>("JobCategory", ref jobCategory, value); }
        }
        public PayGrade PayGrade
        {
            get { return payGrade; }
            set { SetPropertyValue<PayGrade>("PayGrade", ref payGrade, value); }
        }
        public Race Race
        {
            get { return race; }
            set { SetPropertyValue<Race>("Race", ref race, value); }
        }
        public string Location
        {
            get { return location; }
            set { SetPropertyValue<string>("Location", ref location, value); }
        }
        public DateTime DateJoined
        {
            get { return dateJoined; }
            set { SetPropertyValue("DateJoined", ref dateJoined, value); }
        }
        public decimal MinPay
        {
            get { return minPay; }
            set { SetPropertyValue("MinPay", ref minPay, value); }
        }
        public decimal MaxPay
        {
            get { return maxPay; }
            set { SetPropertyValue("MaxPay", ref maxPay, value); }
        }
        public decimal BaseSalary
        {
            get { return baseSalary; }
            set { SetPropertyValue("BaseSalary", ref baseSalary, value); }
        }
        public PayFrequency PayFrequency
        {
            get { return payFrequency; }
            set { SetPropertyValue<PayFrequency>("PayFrequency", ref payFrequency, value); }
        }

        /// <summary>
        /// Both ends of Employee-EmployeeTask are collections, so XPO treats this as many-to-many
        /// with EmployeeTask.Employees and keeps the links in an intermediate table.
        /// </summary>
        [Association("Employee-EmployeeTask", typeof(EmployeeTask))]
        public XPCollection Tasks
        {
            get { return GetCollection("Tasks"); }
        }

        /// <summary>
        /// A plain reference to another Employee with no association attribute, so no collection of
        /// direct reports exists on the other side.
        /// </summary>
        public Employee Manager
        {
            get { return manager; }
            set { SetPropertyValue<Employee>("Manager", ref manager, value); }
        }

        /// <summary>
        /// An employee who was never terminated has DateTime.MinValue here rather than null,
        /// because DateTime fields default to that value.
        /// </summary>
        public DateTime DateOfTermination
        {
            get { return dateOfTermination; }
            set { SetPropertyValue("DateOfTermination", ref dateOfTermination, value); }
        }
        public TerminationType TerminationType
        {
            get { return terminationType; }
            set { SetPropertyValue<TerminationType>("TerminationType", ref terminationType, value); }
        }
        public RehiringStatus RehiringStatus
        {
            get { return rehiringStatus; }
            set { SetPropertyValue<RehiringStatus>("RehiringStatus", ref rehiringStatus, value); }
        }
        [Size(4096)]
        public string TerminationNotes
        {
            get { return terminationNotes; }
            set { SetPropertyValue<string>("TerminationNotes", ref terminationNotes, value); }
        }

        /// <summary>
        /// //////////EMPLOYEE COMPETENCE/////////////
        /// </summary> 
        [Association("Employee-EmployeeCompetences", typeof(EmployeeCompetence))]
        public XPCollection EmployeeCompetences
        {
            get { return GetCollection("EmployeeCompetences"); }
        }

        /// <summary>
        ///////////EMPLOYEE BENEFIT/////////////
        /// </summary> 
        [Association("Employee-BenefitEnrollments", typeof(TMS.Module.EmployeeProfile.Benefits.BenefitEnrollment))]
        public XPCollection BenefitEnrollments
        {
            get { return GetCollection("BenefitEnrollments"); }
        }

        /// <summary>
        /// Like the other child collections, this one only holds records whose class declares an
        /// Employee reference with the same association name. GetCollection loads it lazily on
        /// first access.
        /// </summary>
        [Association("Employee-EmployeeBenefitProviders", typeof(TMS.Module.EmployeeProfile.Benefits.EmployeeBenefitProvider))]
        public XPCollection EmployeeBenefitProviders
        {
            get { return GetCollection("EmployeeBenefitProviders"); }
        }

        [Association("Employee-EmployeeDependents", typeof(TMS.Module.EmployeeProfile.Benefits.EmployeeDependent))]
        public XPCollection EmployeeDependents
        {
            get { return GetCollection("EmployeeDependents"); }
        }

        [Association("Employee-EmployeeBeneficiaries", typeof(TMS.Module.EmployeeProfile.Benefits.EmployeeBeneficiary))]
        public XPCollection EmployeeBeneficiaries
        {
            get { return GetCollection("EmployeeBeneficiaries"); }
        }
        [Association("Employee-EmployeePassports", typeof(EmployeePassport))]
        public XPCollection EmployeePassports
        {
            get { return GetCollection("EmployeePassports"); }
        }

        [Association("Employee-EmployeeWorkExperiences", typeof(EmployeeWorkExperience))]
        public XPCollection EmployeeWorkExperiences
        {
            get { return GetCollection("EmployeeWorkExperiences"); }
        }

        [Association("Employee-EmployeeLanguages", typeof(EmployeeLanguage))]
        public XPCollection EmployeeLanguages
        {
            get { return GetCollection("EmployeeLanguages"); }
        }

        [Association("Employee-EmployeeLicenses", typeof(EmployeeLicense))]
        public XPCollection EmployeeLicenses
        {
            get { return GetCollection("EmployeeLicenses"); }
        }

        [Association("Employee-EmployeeMemberships", typeof(EmployeeMembership))]
        public XPCollection EmployeeMemberships
        {
            get { return GetCollection("EmployeeMemberships"); }
        }

        [Association("Employee-EmployeeAccounts", typeof(EmployeeAccount))]
        public XPCollection EmployeeAccounts
        {
            get { return GetCollection("EmployeeAccounts"); }
        }

        /// <summary>
        /// Cache for ChangeHistory; null means the audit trail has not been read yet.
        /// </summary>
        private ReadOnlyCollection<AuditDataItemPersistent> changeHistory = null;
        public ReadOnlyCollection<AuditDataItemPersistent> ChangeHistory
        {
            get
            {
                // Built on the first read only, so changes audited later do not appear until a new
                // Employee instance is loaded.
                if (changeHistory == null)
                {
                    IList<AuditDataItemPersistent> auditTrail = AuditedObjectWeakReference.GetAuditTrail(Session, this);
                    // A null audit trail becomes an empty list, so ChangeHistory never returns
                    // null.
                    if (auditTrail == null)
                    {
                        auditTrail = new List<AuditDataItemPersistent>();
                    }
                    // Wrapped read-only so callers cannot add or remove audit entries through this
                    // property.
                    changeHistory = new ReadOnlyCollection<AuditDataItemPersistent>(auditTrail);
                }
                return changeHistory;
            }
        }

        /// <summary>
        /// Runs before every save of this employee, new or existing, so the company link is
        /// overwritten each time.
        /// </summary>
        protected override void OnSaving()
        {
            // The base call comes first, so inherited save logic runs before the company is
            // stamped.
            base.OnSaving();
            // With null criteria, FindObject returns the first Company the session finds. When
            // none exists it returns null, which then clears the link.
            Company currentCompany = Session.FindObject<Company>(null);
            // Assigned to the field directly, bypassing SetPropertyValue, so no property change
            // notification is raised. The value is still stored because the object is already
            // being saved.
            _Company = currentCompany;
        }
	}
}
