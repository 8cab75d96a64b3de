/*
 * Forms of address in alphabetical order, so Dr is zero and the default.
 */
namespace TMS.Module.EmployeeProfile
{
  public enum TitleOfCourtesy
  {
    Dr,
    Miss,
    Mr,
    Mrs,
    Ms
  }
}
