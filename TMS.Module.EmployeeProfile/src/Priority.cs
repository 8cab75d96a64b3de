/*
 * Three ordered priority levels, Low through High, with values zero to two.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.EmployeeProfile
{
  public enum Priority
  {
    Low, 
    Normal, 
    High
  }
}
