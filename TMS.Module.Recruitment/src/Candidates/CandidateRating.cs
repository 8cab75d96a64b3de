/*
 * Defines a persistent lookup holding a named candidate rating with an optional description; the
 * updater seeds its standard values by matching on Name.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;

using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;

namespace TMS.Module.Recruitment.Candidates {
	[NavigationItem("Recruitment")]
	[DefaultClassOptions]
	public class CandidateRating : BaseObject {
		private string name;
		private string description;

		public CandidateRating(Session session) : base(session) { }

		/// <summary>
		/// Checked only when saving: a rating with an empty Name can exist in memory but fails
		/// validation on save.
		/// </summary>
		[RuleRequiredField("RuleRequiredField for CandidateRating.Name", DefaultContexts.Save)]
		public string Name {
			get { return name; }
			set { SetPropertyValue("Name", ref name, value); }
		}

		public string Description {
			get { return description; }
			set { SetPropertyValue("Description", ref description, value); }
		}
	}
}
