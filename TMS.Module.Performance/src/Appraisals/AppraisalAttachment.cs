/*
 * Persists a file attached to an appraisal, using the file storage inherited from
 * FileAttachmentBase and adding a document type. The Appraisal reference is one end of the
 * Appraisal-AppraisalAttachments association, and every new attachment starts out as a memo.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.Performance.Appraisals
{
    public class AppraisalAttachment :  FileAttachmentBase
    {

        private DocumentType documentType;
        protected Appraisal appraisal;

        public AppraisalAttachment(Session session)
            : base(session)
        {
        }

        [Association("Appraisal-AppraisalAttachments")]
        [Persistent]
        public Appraisal Appraisal
        {
            get { return appraisal; }
            set { SetPropertyValue<Appraisal>("Appraisal", ref appraisal, value); }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // AfterConstruction runs only for newly created objects, not for loaded ones, so
            // stored types are never overwritten; the field is assigned directly, without change
            // notification.
            documentType = DocumentType.Memo;
        }

        public DocumentType DocumentType
        {
            get { return documentType; }
            set { SetPropertyValue<DocumentType>("DocumentType", ref documentType, value); }
        }

    }

}
