/*
 * Represents one screening within a background report package: its type, a question set identifier
 * and free comments. It sits in the middle of a three-level tree. A package owns it through
 * BackgroundReportPackage-Screenings, and it owns its document links and results through two
 * further associations. No defaults are set, so a new screening starts with the zero ScreeningType
 * value and null strings.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;

using TMS.Module.Recruitment.Candidates;

namespace TMS.Module.Recruitment.BackgroundChecks {
    [DefaultProperty("Oid")]
    public class Screening : BaseObject { 

        private ScreeningType screeningType;
        private string questionSetId;
        private string comments;
        private BackgroundReportPackage backgroundReportPackage;

        public Screening(Session session)
            : base(session) {
        }

        #region Properties
        public ScreeningType ScreeningType {
            get { return screeningType; }
            set { SetPropertyValue<ScreeningType>("ScreeningType", ref screeningType, value); }
        }

        /// <summary>
        /// Held as free text; nothing here checks it against any question set.
        /// </summary>
        public string QuestionSetId {
            get { return questionSetId; }
            set { SetPropertyValue<string>("QuestionSetId", ref questionSetId, value); }
        }

        [Size(1096)]
        public string Comments {
            get { return comments; }
            set { SetPropertyValue<string>("Comments", ref comments, value); }
        }

        [Association("BackgroundReportPackage-Screenings", typeof(BackgroundReportPackage))]
        public BackgroundReportPackage BackgroundReportPackage {
            get { return backgroundReportPackage; }
            set { SetPropertyValue<BackgroundReportPackage>("BackgroundReportPackage", ref backgroundReportPackage, value); }
        }

        /// <summary>
        /// Neither collection is marked Aggregated, so documents and results are linked by
        /// reference and are not deleted along with the screening.
        /// </summary>
        [Association("Screening-ScreeningDocuments", typeof(ScreeningDocument))]
        public XPCollection ScreeningDocuments {
            get { return GetCollection("ScreeningDocuments"); }
        }
        [Association("Screening-ScreeningResults", typeof(ScreeningResult))]
        public XPCollection ScreeningResults {
            get { return GetCollection("ScreeningResults"); }
        }
        #endregion
    }
}
