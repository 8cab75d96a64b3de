/*
 * Candidate entry under a Succession plan, shown as a leaf in the plan's tree: Parent points back
 * to the owning plan and Children is always empty. Each candidate names an Employee as successor,
 * with a ranking and free-text comments. Saving copies the successor's full name into Name, so the
 * tree label follows the chosen employee.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base.General;
using TMS.Module.EmployeeProfile;

namespace TMS.Module.Succession
{
	[DefaultProperty("Successor")]
	public class SuccessionNominee : Category
	{

        #region Public Constructors

        public SuccessionNominee(Session session) : base(session) { }

        public SuccessionNominee(Session session, string name) : base(session) { 
            Name = name;
        }
        #endregion Public Constructors
        protected override DevExpress.Persistent.Base.General.ITreeNode Parent
        {
            get { return succession; }
        }

        protected override System.ComponentModel.IBindingList Children
        {
            // A fresh empty list is returned on every read, so nothing added to it is kept.
            get { return new BindingList<object>(); }
        }


        private Employee successor;
        public Employee Successor
        {
            get { return successor; }
            set
            {
                SetPropertyValue("Successor", ref successor, value);
            }
        }
		
		
		private int ranking;
		/// <summary>
		/// No range or uniqueness is enforced here, so two nominees can share a ranking.
		/// </summary>
		public int Ranking {
			get { return ranking; }
			set { SetPropertyValue<int>("Ranking", ref ranking, value); }
		}
		
		private string comments;
		[Size(4096)]
		public string Comments {
			get { return comments; }
			set { SetPropertyValue("Comments", ref comments, value); }
		}
		
		private Succession succession;
		
		[Association("Succession-SuccessionNominees", typeof(Succession))]
		public Succession Succession {
			get { return succession; }
			set { SetPropertyValue("Succession", ref succession, value); }
		}

        protected override void OnSaving()
        {
            base.OnSaving();
            // Without a successor, the existing Name stays as it was.
            if (successor != null)
            {
                Name = successor.FullName;
            }
        }
		
		public override void AfterConstruction() {
			base.AfterConstruction();
		}
		
		
		
		
		
		
	}
}
