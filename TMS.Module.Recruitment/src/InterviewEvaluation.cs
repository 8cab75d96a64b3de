/*
 * Records one evaluation of a candidate, holding a required description, a status, a total score,
 * comments, a recommendation, and links to the candidate and a requisition. Its EvaluationDetails
 * collection is the one side of the association whose other end is
 * EvaluationDetail.InterviewEvaluation, so a detail is attached by pointing it at this object.
 * TotalScore is stored as entered; nothing here sums the detail scores into it.
 */
namespace TMS.Module.Recruitment {
    using System.ComponentModel;
    using DevExpress.Xpo;
    using DevExpress.Data.Filtering;
    using DevExpress.Persistent.BaseImpl;
    using DevExpress.Persistent.Base;
    using DevExpress.Persistent.Validation;
    using Candidates;

    [DefaultProperty("Description")]
    public class InterviewEvaluation : BaseObject {
        public InterviewEvaluation(Session session) : base(session) { }
        [Association("InterviewEvaluation-EvaluationDetails", typeof(EvaluationDetail))]
        public XPCollection EvaluationDetails {
            get { return GetCollection("EvaluationDetails"); }
        }

        string description;
        /// <summary>
        /// Save-context validation rejects a null or empty Description, so a new evaluation cannot
        /// be committed until this is filled in.
        /// </summary>
        [RuleRequiredField("RuleRequiredField for InterviewEvaluation.Description", DefaultContexts.Save)]
        public string Description {
            get { return description; }
            set { SetPropertyValue("Description", ref description, value); }
        }

        InterviewEvaluationStatus interviewEvaluationStatus;
        /// <summary>
        /// A new evaluation starts as Pending, the first member, because AfterConstruction sets no
        /// other value.
        /// </summary>
        public InterviewEvaluationStatus InterviewEvaluationStatus {
            get { return interviewEvaluationStatus; }
            set { SetPropertyValue("InterviewEvaluationStatus", ref interviewEvaluationStatus, value); }
        }

        float totalScore;
        public float TotalScore {
            get { return totalScore; }
            set { SetPropertyValue("TotalScore", ref totalScore, value); }
        }

        string comments;
        [Size(4096)]
        public string Comments {
            get { return comments; }
            set { SetPropertyValue("Comments", ref comments, value); }
        }

        Candidate candidate;
        [Association("Candidate-InterviewEvaluations")]
        public Candidate Candidate {
            get { return candidate; }
            set { SetPropertyValue("Candidate", ref candidate, value); }
        }

        /// <summary>
        /// This is a plain reference without an association, so the requisition keeps no inverse
        /// collection of evaluations.
        /// </summary>
        Requisition requisition;
        public Requisition Requisition {
            get { return requisition; }
            set { SetPropertyValue("Requisition", ref requisition, value); }
        }

        string recommendation;
        [Size(4096)]
        public string Recommendation {
            get { return recommendation; }
            set { SetPropertyValue("Recommendation", ref recommendation, value); }
        }


        public override void AfterConstruction() {
            base.AfterConstruction();
        }
    }
}
