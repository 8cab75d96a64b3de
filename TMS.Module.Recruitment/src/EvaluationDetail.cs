/*
 * A single scored line inside an interview evaluation, with a description, a numeric score,
 * comments, and links to a rating type and a rating category. Its InterviewEvaluation reference is
 * the many side of the association whose collection is InterviewEvaluation.EvaluationDetails, so
 * assigning that reference also places the detail in the collection.
 */
namespace TMS.Module.Recruitment {
    using System.ComponentModel;
    using DevExpress.Xpo;
    using DevExpress.Data.Filtering;
    using DevExpress.Persistent.BaseImpl;
    using DevExpress.Persistent.Base;
    using DevExpress.Persistent.Validation;

    [DefaultProperty("Description")]
    public class EvaluationDetail : BaseObject {
        public EvaluationDetail(Session session) : base(session) { }
        string description;
        public string Description {
            get { return description; }
            set { SetPropertyValue("Description", ref description, value); }
        }

        InterviewEvaluation interviewEvaluation;
        /// <summary>
        /// This name must exactly match the one on InterviewEvaluation.EvaluationDetails, or the
        /// two ends are not paired.
        /// </summary>
        [Association("InterviewEvaluation-EvaluationDetails")]
        public InterviewEvaluation InterviewEvaluation {
            get { return interviewEvaluation; }
            set { SetPropertyValue("InterviewEvaluation", ref interviewEvaluation, value); }
        }

        /// <summary>
        /// Score is a plain float with no range check, and InterviewEvaluation.TotalScore does not
        /// read it.
        /// </summary>
        float score;
        public float Score {
            get { return score; }
            set { SetPropertyValue("Score", ref score, value); }
        }

        string comments;
        [Size(4096)]
        public string Comments {
            get { return comments; }
            set { SetPropertyValue("Comments", ref comments, value); }
        }

        /// <summary>
        /// This reference has no association attribute, so RatingType keeps no back-collection of
        /// details.
        /// </summary>
        RatingType ratingType;
        public RatingType RatingType {
            get { return ratingType; }
            set { SetPropertyValue("RatingType", ref ratingType, value); }
        }

        RatingCategory ratingCategory;
        public RatingCategory RatingCategory {
            get { return ratingCategory; }
            set { SetPropertyValue("RatingCategory", ref ratingCategory, value); }
        }


        public override void AfterConstruction() {
            base.AfterConstruction();
        }
    }
}
