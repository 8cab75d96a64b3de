/*
 * Stores a file attachment for an interview. FileAttachmentBase holds the file content, and this
 * class adds a DocumentType that new attachments set to ResumeCv. Its Interview reference is the
 * child end of the aggregated InterviewAttachments collection.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using TMS.Module.Recruitment.Candidates;

namespace TMS.Module.Recruitment {
    public class InterviewAttachment : FileAttachmentBase {
        private DocumentType documentType;
        public InterviewAttachment(Session session)
            : base(session) {
        }

        [Association("Interview-InterviewAttachments"), Persistent]
        public Interview Interview
        {
            get { return interview; }
            set { SetPropertyValue<Interview>("Interview", ref interview, value); }
        }
        /// <summary>
        /// Backing field declared after its property; it is protected rather than private.
        /// </summary>
        protected Interview interview;

        public override void AfterConstruction() {
            base.AfterConstruction();
            documentType = DocumentType.ResumeCv;
        }

        public DocumentType DocumentType {
            get { return documentType; }
            set { SetPropertyValue<DocumentType>("DocumentType", ref documentType, value); }
        }
    }
}
