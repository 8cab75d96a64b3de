/*
 * Records one result returned for a screening: a text body of up to 4096 characters, optional web
 * and email addresses, and a MediaType value. Each result belongs to one Screening through the
 * Screening-ScreeningResults association. New results default to MediaType.Text, the only default
 * this class sets.
 */
using System;

using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;

using TMS.Module.Recruitment.Candidates;

namespace TMS.Module.Recruitment.BackgroundChecks {
    public class ScreeningResult : BaseObject { 
        private string internetWebAddress; 
        private string internetEmailAddress;
        private MediaType mediaType;
        private Screening screening; 
        private String text;

        public ScreeningResult(Session session)
            : base(session) {
        }

        #region Properties
        /// <summary>
        /// Both address properties are plain strings; no format check is applied to either.
        /// </summary>
        public string InternetWebAddress {
            get { return internetWebAddress; }
            set { SetPropertyValue<string>("InternetWebAddress", ref internetWebAddress, value); }
        }
        public string InternetEmailAddress {
            get { return internetEmailAddress; }
            set { SetPropertyValue<string>("InternetEmailAddress", ref internetEmailAddress, value); }
        }
        public MediaType MediaType {
            get { return mediaType; }
            set { SetPropertyValue<MediaType>("MediaType", ref mediaType, value); }
        }
        [Association("Screening-ScreeningResults", typeof(Screening))]
        public Screening Screening {
            get { return screening; }
            set { SetPropertyValue<Screening>("Screening", ref screening, value); }
        }
        [Size(4096)]
        public string Text {
            get { return text; }
            set { SetPropertyValue<string>("Text", ref text, value); }
        }
        #endregion
        public override void AfterConstruction() {
            base.AfterConstruction();
            // Set on the field, so a fresh object starts as Text without a change notification.
            // Objects read from storage keep their saved MediaType.
            mediaType = MediaType.Text;
        }
    }
}
