/*
 * Drives a region-then-sub-region filter over employees for analysis. Choosing a Region narrows
 * the sub-region lookup to that region and resets SubRegion, which in turn re-filters Employees.
 * Choosing a SubRegion narrows Employees further. Both lists are XPCollections created in the
 * constructor and re-queried by changing their Criteria, with OnChanged telling the UI to refresh.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;

namespace TMS.Module.EmployeeProfile
{
    [DefaultClassOptions]
    [CustomAttribute("Caption", "Analysis")]
    public class EmployeeRatingByRegion : BaseObject
    {
        public EmployeeRatingByRegion(Session session) : base(session) {
            EmployeesDataSource = new XPCollection<Employee>(Session);
            SubRegionsDataSource = new XPCollection<SubRegionObject>(Session);
            // 1=0 matches nothing, so the sub-region list stays empty until a Region is picked.
            SubRegionsDataSource.Criteria = CriteriaOperator.Parse("1=0");
        }

        private RegionObject fRegion;
        [ImmediatePostData]
        public RegionObject Region
        {
            get
            {
                return fRegion;
            }
            set
            {
                SetPropertyValue<RegionObject>("Region", ref fRegion, value);
                RefreshSubRegionsDataSource();
            }
        }
        void RefreshSubRegionsDataSource()
        {
            // Clearing SubRegion runs its setter, so Employees is re-filtered by the new Region
            // alone before the sub-region list changes.
            SubRegion = null;
            if (Region != null)
            {
                SubRegionsDataSource.Criteria = CriteriaOperator.Parse("RegionId = ?",Region);
             }
            else
            {
               SubRegionsDataSource.Criteria = CriteriaOperator.Parse("1=0");
            }
            OnChanged("SubRegion");
        }
        XPCollection<SubRegionObject> SubRegionsDataSource;

        private SubRegionObject fSubRegion;
        [DataSourceProperty("SubRegionsDataSource")]
       
        [ImmediatePostData]       
        public  SubRegionObject SubRegion
        {
            get
            {
                return fSubRegion;
            }
            set
            {
                SetPropertyValue<SubRegionObject>("SubRegion", ref fSubRegion, value);                
                RefreshEmployeesDataSource();
            }
        }
         void RefreshEmployeesDataSource()
        {
            if (Region != null)
            {
                if (SubRegion == null)
                {
                    // With a Region chosen and no sub-region, this follows each employee's
                    // sub-region to its parent region, so every employee in any sub-region of
                    // Region matches.
                    EmployeesDataSource.Criteria = CriteriaOperator.Parse("RegionId.RegionId = ?", Region);
                }
                else
                {
                    EmployeesDataSource.Criteria = CriteriaOperator.Parse("RegionId = ?", SubRegion);
                }
            }
            else
            {
                // Null criteria removes the filter, so with no Region every employee is listed.
                EmployeesDataSource.Criteria =null;
            }
            OnChanged("Employees");
        }
        XPCollection<Employee> EmployeesDataSource;

        /// <summary>
        /// Sets the model's PropertyEditorType to this type name, so the string must match the
        /// editor's full type name.
        /// </summary>
        [CustomAttribute("PropertyEditorType", "TMS.Module.Win.MyChartListPropertyEditor")]
        public XPCollection<Employee> Employees
        {
            get
            {
                return EmployeesDataSource;
            }
        }
    }
}
