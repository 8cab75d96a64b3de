/*
 * Persistent applicant record built on Person: five fields set through SetPropertyValue, so XPO
 * records each change, plus six collections, each one end of a named XPO association. XPO joins
 * the two ends of an association by that name string, so it must match the attribute on the other
 * class exactly.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

using TMS.Module.EmployeeProfile;
using TMS.Module.Recruitment.BackgroundChecks;

namespace TMS.Module.Recruitment.Candidates {
	/// <summary>
	/// A job applicant, with the interviews, evaluations, offers and resumes recorded for them.
	/// </summary>
	[DefaultClassOptions]
	[NavigationItem("Recruitment")]
	[DefaultProperty("FullName")]
	public class Candidate : Person {
		/// <summary>
		/// Backing fields for the five properties below; Department and Position point to
		/// EmployeeProfile objects, whose Title is their default property.
		/// </summary>
		private Department department;
		private Position position;
		private ResumeChannel source;
		private CandidateRating rating;
		private CandidateStatus status;

		public Candidate(Session session) : base(session) { }

		public Department Department {
			get { return department; }
			set { SetPropertyValue("Department", ref department, value); }
		}

		public Position Position {
			get { return position; }
			set { SetPropertyValue("Position", ref position, value); }
		}

		public ResumeChannel Source {
			get { return source; }
			set { SetPropertyValue("Source", ref source, value); }
		}

		public CandidateRating Rating {
			get { return rating; }
			set { SetPropertyValue("Rating", ref rating, value); }
		}

		public CandidateStatus Status {
			get { return status; }
			set { SetPropertyValue("Status", ref status, value); }
		}

		/// <summary>
		/// GetCollection returns the XPO-managed collection for this end; adding an Interview to it
		/// sets that Interview's side of the "Candidate-Interviews" association.
		/// </summary>
		[Association("Candidate-Interviews", typeof(Interview))]
		public XPCollection Interviews {
			get { return GetCollection("Interviews"); }
		}

		[Association("Candidate-InterviewEvaluations", typeof(InterviewEvaluation))]
		public XPCollection InterviewEvaluations {
			get { return GetCollection("InterviewEvaluations"); }
		}

		[Association("Candidate-JobOffers", typeof(JobOffer))]
		public XPCollection JobOffers {
			get { return GetCollection("JobOffers"); }
		}

		[Association("Candidate-Resumes", typeof(Resume))]
		public XPCollection Resumes {
			get { return GetCollection("Resumes"); }
		}

		[Association("CandidateList-Candidates", typeof(CandidateList))]
		public XPCollection CandidateLists {
			get { return GetCollection("CandidateLists"); }
		}

		/// <summary>
		/// Rename this string only together with the attribute on BackgroundReportPackage, since
		/// XPO pairs the two ends by it.
		/// </summary>
		[Association("Candidate-BackgroundReportPackage", typeof(BackgroundReportPackage))]
		public XPCollection BackgroundReportPackages {
			get { return GetCollection("BackgroundReportPackages"); }
		}
	}
}
