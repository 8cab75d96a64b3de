/*
 * File attachment owned by a Succession through an aggregated association. Each new attachment
 * starts with DocumentType Other. AfterConstruction sets that default only for newly created
 * objects, not for ones loaded from the database.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.Succession
{
	public class SuccessionAttachment : FileAttachmentBase
	{
		
		private DocumentType documentType;

        /// <summary>
        /// Other end of Succession.SuccessionAttachments; setting it moves the attachment into that
        /// plan's collection.
        /// </summary>
        [Persistent, Association("Succession-SuccessionAttachments")]
        public Succession Succession
        {
            get { return succession; }
            set 
                { 
                    SetPropertyValue("Succession", ref succession, value);
                }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            documentType = DocumentType.Other;
        }

		public DocumentType DocumentType {
			get { return documentType; }
			set { SetPropertyValue("DocumentType", ref documentType, value); }
		}
		
		protected Succession succession;


		#region Public Constructors
		
		public SuccessionAttachment(Session session) : base(session) { }
		#endregion Public Constructors
		
		
	}
}
