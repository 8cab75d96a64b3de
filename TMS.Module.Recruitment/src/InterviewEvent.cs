/*
 * Schedules a calendar event for an interview by extending the Event base class. It adds comments,
 * the owning Interview and the InterviewRoom used. The Interview link pairs with the
 * Interview-InterviewEvents collection, and the room is a one-way reference with no paired
 * collection. Listed under Recruitment navigation.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.Recruitment {
    [NavigationItem("Recruitment")]
    [DefaultClassOptions]
    public class InterviewEvent : Event {

        private string comments;
        private Interview interview;
        private InterviewRoom interviewRoom;
      
        public InterviewEvent(Session session)
            : base(session) {
        }

        #region Properties
        
        [Size(4096)]
        public string Comments {
            get { return comments; }
            set { SetPropertyValue<string>("Comments", ref comments, value); }
        }

        [Association("Interview-InterviewEvents", typeof(Interview))]
        public Interview Interview {
            get { return interview; }
            set { SetPropertyValue<Interview>("Interview", ref interview, value); }
        }

        public InterviewRoom InterviewRoom {
            get { return interviewRoom; }
            set { SetPropertyValue<InterviewRoom>("InterviewRoom", ref interviewRoom, value); }
        }
        #endregion
        /// <summary>
        /// Only calls the base, so any defaults come from Event.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
        }
    }
}
