/*
 * Records a dated objective plan for one employee, prepared by another employee, with a
 * description.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

using TMS.Module.EmployeeProfile;

namespace TMS.Module.Performance.Objectives {

  /// <summary>
  /// With Oid as the default property, the key is shown as the caption rather than any readable
  /// field.
  /// </summary>
  [DefaultProperty("Oid")]
  [NavigationItem("Performance")]
  [VisibleInReports()]
  public class ObjectivePlan : BaseObject {
    private DateTime planDate;
    /// <summary>
    /// Both employee fields are plain references without an Association attribute, so no collection
    /// leads back from an employee. Nothing here requires either field to be set.
    /// </summary>
    private Employee preparedBy;
    private Employee planSubject;
    private String description;
    public ObjectivePlan(Session session)
      : base(session) {
    }
    public DateTime PlanDate {
      get { return planDate; }
      set { SetPropertyValue("PlanDate", ref planDate, value); }
    }
    public Employee PreparedBy {
      get { return preparedBy; }
      set { SetPropertyValue("PreparedBy", ref preparedBy, value); }
    }
    public Employee PlanSubject {
      get { return planSubject; }
      set { SetPropertyValue("PlanSubject", ref planSubject, value); }
    }
    /// <summary>
    /// The description is capped at 4096 characters.
    /// </summary>
    [Size(4096)]
    public String Description {
      get { return description; }
      set { SetPropertyValue("Description", ref description, value); }
    }
  }
}
