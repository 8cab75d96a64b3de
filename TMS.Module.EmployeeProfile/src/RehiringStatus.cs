/*
 * Marks rehiring as Eligible or Uneligible, and Eligible is the zero default.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
namespace TMS.Module.EmployeeProfile
{
  public enum RehiringStatus
  {
    Eligible, 
    Uneligible
  }
}
