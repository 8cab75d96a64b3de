/*
 * Keeps a note on an interview: a description used as its caption and up to 4096 characters of
 * comments. Each note belongs to one Interview through the Interview-InterviewNotes association.
 * That collection is not aggregated, so notes are not deleted along with their interview.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

using TMS.Module;

namespace TMS.Module.Recruitment {
    [DefaultProperty("Description")]
    public class InterviewNote : BaseObject {

        private string description;
        private string comments;
        private Interview interview;

        public InterviewNote(Session session)
            : base(session) {
        }

        #region Properties

        /// <summary>
        /// No required-field rule here, unlike Interview.Description, so a note may be saved
        /// untitled.
        /// </summary>
        public string Description {
            get { return description; }
            set { SetPropertyValue<string>("Description", ref description, value); }
        }

        [Size(4096)]
        public string Comments {
            get { return comments; }
            set { SetPropertyValue<string>("Comments", ref comments, value); }
        }

        [Association("Interview-InterviewNotes", typeof(Interview))]
        public Interview Interview {
            get { return interview; }
            set { SetPropertyValue<Interview>("Interview", ref interview, value); }
        }
        #endregion
        public override void AfterConstruction() {
            base.AfterConstruction();
        }
    }
}
