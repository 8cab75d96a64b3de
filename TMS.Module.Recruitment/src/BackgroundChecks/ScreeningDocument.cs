/*
 * Holds one document link, a Uri and a DocumentType, attached to a single Screening through the
 * Screening-ScreeningDocuments association. It mirrors BackgroundReportPackageDocument one level
 * lower in the hierarchy.
 */
using System;
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;

using TMS.Module.Recruitment.Candidates;

namespace TMS.Module.Recruitment.BackgroundChecks {
    /// <summary>
    /// A document link attached to one screening, shown by its Uri.
    /// </summary>
    [DefaultProperty("Uri")]
    public class ScreeningDocument : BaseObject { 

        private String uri;
        private DocumentType documentType;
        private Screening screening;

        public ScreeningDocument(Session session)
            : base(session) {
        }

        #region Properties
        public string Uri {
            get { return uri; }
            set { SetPropertyValue<string>("Uri", ref uri, value); }
        }
        
        public DocumentType DocumentType {
            get { return documentType; }
            set { SetPropertyValue<DocumentType>("DocumentType", ref documentType, value); }
        }

        /// <summary>
        /// Setting Screening also places this document in that screening's ScreeningDocuments
        /// collection.
        /// </summary>
        [Association("Screening-ScreeningDocuments", typeof(Screening))]
        public Screening Screening {
            get { return screening; }
            set { SetPropertyValue<Screening>("Screening", ref screening, value); }
        }
        #endregion
        public override void AfterConstruction() {
            base.AfterConstruction();
            // Assigning the field skips SetPropertyValue, so a new link defaults to ResumeCv
            // without raising a change notification. Loaded objects bypass AfterConstruction and
            // keep their stored type.
            documentType = DocumentType.ResumeCv;
        }
    }
}
