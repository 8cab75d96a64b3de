/*
 * Enumerations for background screening: contact media, per-check result codes, order lifecycle
 * states and check categories. When a property of one of these types is persisted, its integer
 * position is stored by default, so inserting or reordering members changes the meaning of saved
 * rows.
 */
namespace TMS.Module.Recruitment.BackgroundChecks {
    using System.ComponentModel;

    public enum MediaType {
        Text,
        WebAddress,
        EmailAddress
    }

    public enum ResultStatus {
        Pass,
        Fail,
        Review,
        Hit,
        Clear,
        UnableToContact,
        UnableToVerify
    }

    public enum ScreeningOrderStatus {
        New,
        InProgress,
        Cancelled,
        Suspended,
        Completed,
        Fulfilled,
        Delayed,
        Hold
    }

    public enum ScreeningType {
        Criminal,
        Drugs,
        Education,
        Employment,
        License,
        Military,
        Other,
        Reference
    }
}
