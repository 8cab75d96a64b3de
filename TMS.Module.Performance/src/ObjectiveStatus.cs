/*
 * Five status values, numbered from zero in declaration order.
 */
using DevExpress.ExpressApp;

namespace TMS.Module.Performance
{
    public enum ObjectiveStatus
    {
        In_Progress,
        Complete,
        Canceled,
        Not_Known,
        Not_Applicable
    }
}
