/*
 * Enumerations for candidate records: communication progress, list membership, lodging request
 * approval, employment status, contact channel, reference relationship, skill level and courtesy
 * title. If persisted, these are stored as integer positions by default, so new members belong at
 * the end of each list.
 */
namespace TMS.Module.Recruitment.Candidates {
    public enum CandidateCommunicationStatus {
        Pending,
        Opened,
        Completed
    }

    public enum CandidateListStatus {
        Active,
        Inactive
    }

    public enum CandidateLodgingRequestStatus {
        Pending,
        Submitted,
        Approved,
        Rejected,
    }

    public enum CandidateStatus {
        Permanent,
        Contract,
        Terminated
    }

    public enum CommunicationType {
        Phone,
        Fax,
        Email
    }

    public enum RelationshipType {
        Supervisor,
        Manager,
        Colleague,
    }

    public enum SkillLevel {
        Beginner,
        Advanced,
        Expert
    }

    public enum TitleOfCourtesy {
        Dr,
        Miss,
        Mr,
        Mrs,
        Ms
    }
}
