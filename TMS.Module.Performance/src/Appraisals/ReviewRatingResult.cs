/*
 * A named rating level with an integer point value; the module Updater seeds six of them.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

using TMS.Module.Performance.Objectives;

namespace TMS.Module.Performance.Appraisals {
  [DefaultClassOptions]
  [NavigationItem("Performance")]
  public class ReviewRatingResult : BaseObject {
    private String name;
    private int point;
    public ReviewRatingResult(Session session) : base(session) { }

    /// <summary>
    /// Validation rejects a save with an empty Name. The Updater finds its seeded levels by this
    /// Name.
    /// </summary>
    [RuleRequiredField("RuleRequiredField for ReviewRatingResult.name", DefaultContexts.Save)]
    public String Name {
      get { return name; }
      set { SetPropertyValue("Name", ref name, value); }
    }
    public int Point
    {
      get { return point; }
      set { SetPropertyValue("Point", ref point, value); }
    }
  }
}
