/*
 * A named measure with a text value that belongs to one development item.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.Performance.Appraisals
{
    /// <summary>
    /// DefaultProperty makes MeasureName the caption wherever a metric is shown or referenced.
    /// </summary>
    [DefaultProperty("MeasureName")]
    public class DevelopmentItemMetric : BaseObject
    {
        private String measureName;
        private DevelopmentItem developmentItem;
        private String measureValue;
                
        public DevelopmentItemMetric(Session session) : base(session) { }
        public String MeasureName
        {
            get { return measureName; }
            set { SetPropertyValue("MeasureName", ref measureName, value); }
        }
        /// <summary>
        /// Reference side of DevelopmentItem.DevelopmentItemMetrics. Assigning it moves the metric
        /// into that item's collection.
        /// </summary>
        [Association("DevelopmentItem-DevelopmentItemMetrics", typeof(DevelopmentItem))]
        public DevelopmentItem DevelopmentItem
        {
            get { return developmentItem; }
            set { SetPropertyValue("DevelopmentItem", ref developmentItem, value); }
        }

        /// <summary>
        /// The value is a string, so it is free text and is never checked or compared as a number.
        /// </summary>
        public String MeasureValue
        {
            get { return measureValue; }
            set { SetPropertyValue("MeasureValue", ref measureValue, value); }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
    }
}
