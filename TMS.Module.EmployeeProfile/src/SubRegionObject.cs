/*
 * Persists a named sub-region under a parent region, stores it in the SubRegions table, and
 * collects the employees assigned to it.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Data.Filtering;

namespace TMS.Module.EmployeeProfile
{
    [DefaultClassOptions]
    [DefaultProperty("SubRegion")]
    [CustomAttribute("Caption", "SubRegions")]
    [Persistent("SubRegions")]
    public class SubRegionObject : BaseObject
    {
        public SubRegionObject(Session session) : base(session) { }
        
        private RegionObject fRegionId;
        private string fSubRegion;
        
        
        /// <summary>
        /// Pairs with the matching Region-SubRegions end on RegionObject. EmployeeRatingByRegion
        /// filters the sub-region list by this reference.
        /// </summary>
        [Browsable(false)]
        [MemberDesignTimeVisibility(false)]
        [Association("Region-SubRegions")]
        public RegionObject RegionId
        {
            get { return fRegionId; }
            set{ SetPropertyValue<RegionObject>("RegionId", ref fRegionId, value); }
        }

       
        /// <summary>
        /// Names longer than 50 characters do not fit the column.
        /// </summary>
        [Size(50)]
        public string SubRegion
        {
            get { return fSubRegion; }
            set { SetPropertyValue<string>("SubRegion", ref fSubRegion, value); }
        }

        /// <summary>
        /// Other end of Employee.RegionId; the association name must match on both classes.
        /// </summary>
        [Association("SubRegion-Employees")]
        public XPCollection<Employee> Employees
        {
            get { return GetCollection<Employee>("Employees"); }
        }
    }
}
