/*
 * Stores one document link, a Uri plus a DocumentType, filed under a background report package.
 * The link pairs with the package's BackgroundReportPackageDocuments collection. New instances
 * start as ResumeCv, while loaded ones keep their saved type.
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
    /// A link to a document filed with a background report package, shown by its Uri.
    /// </summary>
    [DefaultProperty("Uri")]
    public class BackgroundReportPackageDocument : BaseObject {

        private String uri;
        private DocumentType documentType;
        private BackgroundReportPackage backgroundReportPackage;
       
        public BackgroundReportPackageDocument(Session session)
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
        /// The association name must match the one on BackgroundReportPackage exactly, or XPO
        /// cannot pair the two ends.
        /// </summary>
        [Association("BackgroundReportPackage-BackgroundReportPackageDocuments", typeof(BackgroundReportPackage))]
        public BackgroundReportPackage BackgroundReportPackage {
            get { return backgroundReportPackage; }
            set { SetPropertyValue<BackgroundReportPackage>("BackgroundReportPackage", ref backgroundReportPackage, value); }
        }
        #endregion
        public override void AfterConstruction() {
            base.AfterConstruction();
            // The field is assigned directly, bypassing SetPropertyValue, so the default raises no
            // change notification. AfterConstruction is skipped for loaded objects, so stored
            // values are never overwritten.
            documentType = DocumentType.ResumeCv;
        }
    }
}
