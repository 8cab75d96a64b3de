/*
 * Four marital states with implicit values 0 to 3, in declaration order.
 */
namespace TMS.Module.EmployeeProfile
{
    public enum MaritalStatus
    {
        Single,
        Married,
        Divorced,
        Widowed
    }
}
