/*
 * Stores a region by name in the "Regions" table and owns a collection of SubRegionObject rows
 * linked through the "Region-SubRegions" association.
 */
using DevExpress.Xpo;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Editors;

namespace TMS.Module.EmployeeProfile {
    [DefaultProperty("Region")]
    [PersistentAttribute("Regions")]
    [DefaultClassOptions]
    [CustomAttribute("Caption", "Regions")]
    public class RegionObject : DevExpress.Persistent.BaseImpl.BaseObject
    {
        public RegionObject(Session session) : base(session) { }

        private string fRegion;
        [SizeAttribute(50)]
        public string Region
        {
            get { return fRegion; }
            set { SetPropertyValue<string>("Region", ref fRegion, value); }
        }

        /// <summary>
        /// Aggregated makes the sub-regions owned parts of the region, so they are treated as
        /// belonging to it and are removed with it. GetCollection loads the collection from the
        /// association on first access.
        /// </summary>
        [Association("Region-SubRegions"), Aggregated]
        public XPCollection<SubRegionObject> SubRegions { get { return GetCollection<SubRegionObject>("SubRegions"); } }
    }
}
