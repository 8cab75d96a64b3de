/*
 * Status and option enumerations used across recruitment for evaluations, hot jobs, interviews,
 * job offers, referrals and requisitions. InterviewEvaluationStatus is a persisted property of
 * InterviewEvaluation, where reordering its members would remap the stored integers.
 */
namespace TMS.Module.Recruitment {
    public enum EvaluationCategory {
        Pending,
        Submitted,
    }

    public enum HotJobStatus {
        Active,
        Inactive
    }

    public enum InterviewEvaluationStatus {
        Pending,
        Submitted,
    }

    public enum InterviewStatus {
        Pending,
        Submitted
    }

    public enum JobOfferStatus {
        Pending,
        Submitted,
    }

    public enum ReferralPaymentStatus {
        Pending,
        Paid,
    }

    public enum ReferralProgramStatus {
        Active,
        Inactive,
    }

    public enum ReferralStatus {
        Pending,
        Submitted,
        Approved,
        Rejected
    }

    public enum RequisitionType {
        Minimal,
        Default
    }
}
