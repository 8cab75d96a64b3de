/*
 * Tracks an enrollment's state, and a new enrollment starts at Draft, value zero.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.EmployeeProfile.Benefits
{
  public enum BenefitEnrollmentStatus
  {
    Draft,
    Enrolled
  }
}
