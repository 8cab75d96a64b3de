/*
 * Persists one ordered background-check package as an XPO business object: order and result
 * status, cost, received date, score, error text and legal text. It links up to a single
 * BackgroundReport and down to its Screenings, its document links and the Candidates it covers.
 * Each link is a named association, and the other end uses the same name. Every setter goes
 * through SetPropertyValue, so changes are tracked by the session and saved with it.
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
    /// Oid is the key inherited from BaseObject, so a package is captioned by its identifier rather
    /// than by any business field.
    /// </summary>
    [DefaultProperty("Oid")]
    public class BackgroundReportPackage : BaseObject { 

        private bool copyToApplicant;
        private string legalText;
        private BackgroundReport backgroundReport;
        private ScreeningOrderStatus orderStatus;
        private ResultStatus resultStatus;
        private decimal packageCost;
        private DateTime dateOrderReceived;
        private string score;
        private string errorReport;

        public BackgroundReportPackage(Session session)
            : base(session) {
        }

        #region Properties
        public bool CopyToApplicant {
            get { return copyToApplicant; }
            set { SetPropertyValue<bool>("CopyToApplicant", ref copyToApplicant, value); }
        }

        /// <summary>
        /// The column for this text is created 1096 characters wide; ErrorReport uses the same
        /// size.
        /// </summary>
        [Size(1096)]
        public string LegalText {
            get { return legalText; }
            set { SetPropertyValue<string>("LegalText", ref legalText, value); }
        }

        /// <summary>
        /// XPO keeps both ends of a named association in step, so setting this reference also adds
        /// the package to the matching collection on BackgroundReport.
        /// </summary>
        [Association("BackgroundReport-BackgroundReportPackages", typeof(BackgroundReport))]
        public BackgroundReport BackgroundReport {
            get { return backgroundReport; }
            set { SetPropertyValue<BackgroundReport>("BackgroundReport", ref backgroundReport, value); }
        }

        public ScreeningOrderStatus OrderStatus {
            get { return orderStatus; }
            set { SetPropertyValue<ScreeningOrderStatus>("OrderStatus", ref orderStatus, value); }
        }

        public ResultStatus ResultStatus {
            get { return resultStatus; }
            set { SetPropertyValue<ResultStatus>("ResultStatus", ref resultStatus, value); }
        }

        public decimal PackageCost {
            get { return packageCost; }
            set { SetPropertyValue<decimal>("PackageCost", ref packageCost, value); }
        }

        public DateTime DateOrderReceived {
            get { return dateOrderReceived; }
            set { SetPropertyValue<DateTime>("DateOrderReceived", ref dateOrderReceived, value); }
        }

        public string Score {
            get { return score; }
            set { SetPropertyValue<string>("Score", ref score, value); }
        }

        [Size(1096)]
        public string ErrorReport {
            get { return errorReport; }
            set { SetPropertyValue<string>("ErrorReport", ref errorReport, value); }
        }

        [Association("BackgroundReportPackage-Screenings", typeof(Screening))]
        public XPCollection Screenings {
            // The string passed to GetCollection must equal the property name, or XPO cannot
            // resolve the association behind it.
            get { return GetCollection("Screenings"); }
        }
        [Association("BackgroundReportPackage-BackgroundReportPackageDocuments", typeof(BackgroundReportPackageDocument))]
        public XPCollection BackgroundReportPackageDocuments {
            get { return GetCollection("BackgroundReportPackageDocuments"); }
        }
        [Association("Candidate-BackgroundReportPackage", typeof(Candidate))]
        public XPCollection Candidates {
            get { return GetCollection("Candidates"); }
        }
        #endregion
        /// <summary>
        /// AfterConstruction runs only for newly created objects, never for ones loaded from
        /// storage. It sets nothing here, so a new package keeps type defaults: false, zero cost,
        /// DateTime.MinValue, the zero enum values and null strings.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
        }
    }
}
