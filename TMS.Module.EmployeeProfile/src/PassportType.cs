/*
 * Distinguishes a visa from a passport, and Visa is the zero default.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
namespace TMS.Module.EmployeeProfile
{
  public enum PassportType
  {
    Visa, 
    Passport
  }
}
