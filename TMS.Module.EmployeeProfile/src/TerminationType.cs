/*
 * Separates Voluntary from Involuntary termination, and Voluntary is the zero default.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.EmployeeProfile
{
  public enum TerminationType
  {
    Voluntary, Involuntary
  }
}
