/*
 * Persists a file attached to an objective, using FileAttachmentBase for the file itself and
 * adding a document type. The Objective reference pairs with the aggregated ObjectiveAttachments
 * collection through the Objective-ObjectiveAttachments association, and each new attachment
 * defaults to a memo.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.Performance.Objectives
{
    public class ObjectiveAttachment : FileAttachmentBase
    {

        private DocumentType documentType;
        private Objective objective;

        public ObjectiveAttachment(Session session)
            : base(session)
        {
        }

        [Association("Objective-ObjectiveAttachments")]
        [Persistent]
        public Objective Objective
        {
            get { return objective; }
            set { SetPropertyValue<Objective>("Objective", ref objective, value); }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Runs only when the object is first created, so loaded attachments keep their stored
            // type; the direct field assignment raises no change notification.
            documentType = DocumentType.Memo;
        }

        public DocumentType DocumentType
        {
            get { return documentType; }
            set { SetPropertyValue<DocumentType>("DocumentType", ref documentType, value); }
        }

    }

}
