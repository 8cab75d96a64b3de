/*
 * Defines a persistent list that groups candidates under a name, a status and a description, shown
 * in the Recruitment navigation group. Its Candidates collection is loaded through a named XPO
 * association and is not stored as a column.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;

using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Updating;

namespace TMS.Module.Recruitment.Candidates {
	[NavigationItem("Recruitment")]
	[DefaultClassOptions]
	public class CandidateList : BaseObject {
		private string listName;
		private CandidateListStatus status;
		private string description;

		public CandidateList(Session session) : base(session) { }
		
		public string ListName {
			get { return listName; }
			// SetPropertyValue, not a plain field write, raises the change notification XPO uses
			// to mark the object modified and to refresh bound views.
			set { SetPropertyValue("ListName", ref listName, value); }
		}

		public CandidateListStatus Status {
			get { return status; }
            set { SetPropertyValue("Status", ref status, value); }
		}

		public string Description {
			get { return description; }
			set { SetPropertyValue("Description", ref description, value); }
		}

		/// <summary>
		/// The association name must match the one on the relation's other end, or XPO cannot pair
		/// the two sides.
		/// </summary>
		[Association("CandidateList-Candidates", typeof(Candidate))]
		public XPCollection Candidates {
			get { return GetCollection("Candidates"); }
		}
    }
}
