/*
 * Enumerates ownership kinds and pay frequencies, from weekly to monthly.
 */
namespace TMS.Module {
    public enum OwnershipType {
        Company,
        Individual
    }

    public enum PayFrequency {
        Weekly,
        BiWeekly,
        SemiMonthly,
        Monthly
    }
}
