/*
 * Declares the Saving and Checking account kinds; Saving, value zero, is the default.
 */
namespace TMS.Module.EmployeeProfile
{
    public enum AccountType
    {
        Saving, Checking
    }
}
