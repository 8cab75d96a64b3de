/*
 * Links an Objective to one appraisal and records, for that review, the objective's status, status
 * date, metric result, score and comments.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using TMS.Module.Performance.Objectives;

namespace TMS.Module.Performance.Appraisals {
	public class AppraisalObjective : BaseObject {
		private Objectives.Objective objective;
		public Objectives.Objective Objective {
			get { return objective; }
			set { SetPropertyValue<Objectives.Objective>("Objective", ref objective, value); }
		}
		private ObjectiveStatus objectiveStatus;
		public ObjectiveStatus ObjectiveStatus {
			get { return objectiveStatus; }
			set { SetPropertyValue<ObjectiveStatus>("ObjectiveStatus", ref objectiveStatus, value); }
		}
		private DateTime objectiveStatusDate;
		public DateTime ObjectiveStatusDate {
			get { return objectiveStatusDate; }
			set { SetPropertyValue<DateTime>("ObjectiveStatusDate", ref objectiveStatusDate, value); }
		}
		private int resultAgainstMetric;
		public int ResultAgainstMetric {
			get { return resultAgainstMetric; }
			set { SetPropertyValue<int>("ResultAgainstMetric", ref resultAgainstMetric, value); }
		}
		/// <summary>
		/// Score is only stored. Appraisal's TotalRating and RatingsCount come from AppraisalResult
		/// ratings alone, so changing a score leaves them untouched.
		/// </summary>
		private double score;
		public double Score {
			get { return score; }
			set { SetPropertyValue("Score", ref score, value); }
		}
		private string comments;
		[Size(1073741823)]
		public string Comments {
			get { return comments; }
			set { SetPropertyValue<string>("Comments", ref comments, value); }
		}
		protected Appraisal appraisal;
		/// <summary>
		/// Back-reference of Appraisal.AppraisalObjectives. That side is Aggregated, so the
		/// objective is deleted with its appraisal. Assigning this property also places the
		/// objective in that appraisal's collection.
		/// </summary>
		[Association("Appraisal-AppraisalObjectives")]
		[Persistent]
		public Appraisal Appraisal {
			get { return appraisal; }
			set { SetPropertyValue("Appraisal", ref appraisal, value); }
		}
		public AppraisalObjective(Session session)
			: base(session) {
		}
		public override void AfterConstruction() {
			base.AfterConstruction();
		}
	}
}
