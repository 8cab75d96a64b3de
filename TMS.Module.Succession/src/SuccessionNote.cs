/*
 * Free-text note attached to a Succession plan. Its short description is the default display text,
 * and it holds up to 4096 characters of comments.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
namespace TMS.Module.Succession
{
	[DefaultProperty("Description")]
	public class SuccessionNote : BaseObject
	{
		
		
		#region Public Constructors
		
		public SuccessionNote(Session session) : base(session) { }
		#endregion Public Constructors
		
		private string description;
		public string Description {
			get { return description; }
			set { SetPropertyValue("Description", ref description, value); }
		}
		
		private string comments;
		[Size(4096)]
		public string Comments {
			get { return comments; }
			set { SetPropertyValue("Comments", ref comments, value); }
		}
		
		private Succession succession;
		
		/// <summary>
		/// Setting this adds the note to the plan's SuccessionNotes; the association is not
		/// aggregated, so a note is not deleted with its plan.
		/// </summary>
		[Association("Succession-SuccessionNotes", typeof(Succession))]
		public Succession Succession {
			get { return succession; }
			set { SetPropertyValue("Succession", ref succession, value); }
		}
		
		public override void AfterConstruction() {
			base.AfterConstruction();
		}
		
		
		
		
		
		
	}
}
