/*
 * A lookup of review schedules with a required name and an optional description. The Updater seeds
 * Annual, Bi-Annual, Quarterly and Monthly.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;


namespace TMS.Module.Performance.Appraisals {
  /// <summary>
  /// DefaultProperty makes Name the caption in lookups such as Appraisal.ScheduleType.
  /// </summary>
  [NavigationItem("Performance")]
  [DefaultProperty("Name")]
  [DefaultClassOptions]
  public class ScheduleType : BaseObject {
    public ScheduleType(Session session) : base(session) { }
    private string name;

    [RuleRequiredField("RuleRequiredField for ReviewType.name", DefaultContexts.Save)]
    public string Name {
      get { return name; }
      set { SetPropertyValue("Name", ref name, value); }
    }
    private string description;
    public string Description {
      get { return description; }
      set { SetPropertyValue("Description", ref description, value); }
    }
  }
}
