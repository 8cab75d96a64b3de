/*
 * Kinds of amount, Percentage or Flat, with Blank as the zero default.
 */
namespace TMS.Module.EmployeeProfile
{
  public enum TransactionType
  {
    Blank,
    Percentage,
    Flat
  }
}
