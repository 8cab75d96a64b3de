/*
 * One entry of a development plan, with a target date, text fields, a set of learning objects and
 * a list of named metrics.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using TMS.Module.Performance.Objectives;
namespace TMS.Module.Performance.Appraisals {
	public class DevelopmentItem : BaseObject {
		protected DevelopmentPlan developmentPlan;
		/// <summary>
		/// Reference side of the DevelopmentPlan-DevelopmentItems association, stored with the
		/// item.
		/// </summary>
		[Association("DevelopmentPlan-DevelopmentItems"), Persistent]
		public DevelopmentPlan DevelopmentPlan {
			get { return developmentPlan; }
			set { SetPropertyValue<DevelopmentPlan>("DevelopmentPlan", ref developmentPlan, value); }
		}
		private String name;
		private String description;
		private String comments;
		private DateTime targetDate;
		public DevelopmentItem(Session session) : base(session) { }
		public String Name {
			get { return name; }
			set { SetPropertyValue("Name", ref name, value); }
		}
		/// <summary>
		/// Description is capped at 4096 characters, while Comments uses the same large size as the
		/// appraisal text fields.
		/// </summary>
		[Size(4096)]
		public String Description {
			get { return description; }
			set { SetPropertyValue("Description", ref description, value); }
		}
		[Size(1073741823)]
		public String Comments {
			get { return comments; }
			set { SetPropertyValue("Comments", ref comments, value); }
		}
		/// <summary>
		/// Both this class and LearningObject declare collections under this association name,
		/// which XPO treats as many-to-many. One learning object can serve several items and the
		/// reverse.
		/// </summary>
		[Association("DevelopmentItem-LearningObject", typeof(LearningObject))]
		public XPCollection LearningObjects {
			get { return GetCollection("LearningObjects"); }
		}
		public DateTime TargetDate {
			get { return targetDate; }
			set { SetPropertyValue("TargetDate", ref targetDate, value); }
		}
		/// <summary>
		/// One-to-many to DevelopmentItemMetric. It is not Aggregated, so metrics are not deleted
		/// with the item.
		/// </summary>
		[Association("DevelopmentItem-DevelopmentItemMetrics", typeof(DevelopmentItemMetric))]
		public XPCollection DevelopmentItemMetrics {
			get { return GetCollection("DevelopmentItemMetrics"); }
		}
	}
}
