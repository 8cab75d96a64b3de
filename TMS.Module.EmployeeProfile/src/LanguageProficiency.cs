/*
 * Describes which language skills apply: Speak, Write, or All of them.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.EmployeeProfile
{
  public enum LanguageProficiency
  {
    Speak,
    Write,
    All
  }
}
