/*
 * A named learning resource with a description and an owner, which can be attached to many
 * development items.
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

using TMS.Module.Performance.Appraisals;

namespace TMS.Module.Performance.Objectives {

  /// <summary>
  /// With Oid as the default property, the object's key rather than its Name is shown as its
  /// caption.
  /// </summary>
  [DefaultProperty("Oid")]
  [VisibleInReports()]
  [NavigationItem("Performance")]
  public class LearningObject : BaseObject {
    private String name;
    public LearningObject(Session session)
      : base(session) {
    }
    public String Name {
      get { return name; }
      set { SetPropertyValue("Name", ref name, value); }
    }
    private string description;
    [Size(4096)]
    public string Description {
      get { return description; }
      set { SetPropertyValue<string>("Description", ref description, value); }
    }
    /// <summary>
    /// Owner is free text, not an Employee reference.
    /// </summary>
    private string owner;
    public string Owner {
      get { return owner; }
      set { SetPropertyValue<string>("Owner", ref owner, value); }
    }
    /// <summary>
    /// Other end of the many-to-many with DevelopmentItem.LearningObjects. The association name
    /// must stay identical on both sides.
    /// </summary>
    [Association("DevelopmentItem-LearningObject", typeof(DevelopmentItem))]
    public XPCollection DevelopmentItems {
      get { return GetCollection("DevelopmentItems"); }
    }

  }
}
