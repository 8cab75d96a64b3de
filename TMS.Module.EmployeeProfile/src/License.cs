/*
 * Persistent XPO object with a Name, shown under Employees navigation; Name is its default
 * property, so a reference cell in ImportDataForm must equal some Name, ignoring case and spaces
 * around the cell.
 */
using System.ComponentModel;

using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.EmployeeProfile {
    /// <summary>
    /// A kind of licence (Driving, Professional, ...); EmployeeLicense.LicenseType refers to it.
    /// </summary>
    [DefaultClassOptions]
    [NavigationItem("Employees")]
    [DefaultProperty("Name")]
    public class License : BaseObject
    {
        private string name;
        public string Name
        {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }

        public License(Session session) : base(session) { }
    }
}
