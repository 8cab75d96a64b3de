/*
 * Lists employment states, where Permanent is zero and so the default for unset fields.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
namespace TMS.Module.EmployeeProfile
{
    public enum EmploymentStatus
    {
        Permanent,
        Contract,
        Terminated
    }
}
