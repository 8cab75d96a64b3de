/*
 * Persists one employee's enrollment in a benefit plan as an XPO object tied to a Session, holding
 * its plan, dates, status, both deduction amounts and free-text comments. Every setter goes
 * through SetPropertyValue, so the session tracks each change and change notification is raised.
 * The record is listed under the Employees navigation group, shown by its Name, and cannot be
 * saved while Name is empty. Each enrollment links back to one Employee through a named
 * association.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.ComponentModel;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using TMS.Module.EmployeeProfile;
using DevExpress.Persistent.Validation;
namespace TMS.Module.EmployeeProfile.Benefits
{
  [DefaultProperty("Name")]
  [NavigationItem("Employees")]
  [DefaultClassOptions]
  public class BenefitEnrollment : BaseObject
  {
    /// <summary>
    /// The session passed in owns the object, and XPO loads and saves the record through it.
    /// </summary>
    public BenefitEnrollment(Session session) : base(session) { }

    private string name;
    [RuleRequiredField("RuleRequiredField for BenefitEnrollment.Name", DefaultContexts.Save)]
    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        // The string must equal the property name, or change notification reports the wrong
        // property.
        SetPropertyValue("Name", ref name, value);
      }
    }
    private PlanType planType;
    public PlanType PlanType
    {
      get
      {
        return planType;
      }
      set
      {
        SetPropertyValue("PlanType", ref planType, value);
      }
    }

    private DateTime startDate;
    public DateTime StartDate
    {
      get
      {
        return startDate;
      }
      set
      {
        SetPropertyValue("StartDate", ref startDate, value);
      }
    }

    private DateTime endDate;
    public DateTime EndDate
    {
      get
      {
        return endDate;
      }
      set
      {
        SetPropertyValue("EndDate", ref endDate, value);
      }
    }

    private DateTime enrollDate;
    public DateTime EnrollDate
    {
      get
      {
        return enrollDate;
      }
      set
      {
        SetPropertyValue("EnrollDate", ref enrollDate, value);
      }
    }

    /// <summary>
    /// Left unset, this holds Draft, the first member, because the field starts at zero.
    /// </summary>
    private BenefitEnrollmentStatus status;
    public BenefitEnrollmentStatus Status
    {
      get
      {
        return status;
      }
      set
      {
        SetPropertyValue("Status", ref status, value);
      }
    }

    private decimal employeeDeduction;
    public decimal EmployeeDeduction
    {
      get
      {
        return employeeDeduction;
      }
      set
      {
        SetPropertyValue("EmployeeDeduction", ref employeeDeduction, value);
      }
    }

    private decimal employerDeduction;
    public decimal EmployerDeduction
    {
      get
      {
        return employerDeduction;
      }
      set
      {
        SetPropertyValue("EmployerDeduction", ref employerDeduction, value);
      }
    }

    private string comments;
    /// <summary>
    /// Lets the stored column hold up to 4096 characters instead of XPO's shorter default string
    /// size.
    /// </summary>
    [Size(4096)]
    public string Comments
    {
      get
      {
        return comments;
      }
      set
      {
        SetPropertyValue("Comments", ref comments, value);
      }
    }

    private Event eventName;
    public Event EventName
    {
      get
      {
        return eventName;
      }
      set
      {
        SetPropertyValue("EventName", ref eventName, value);        
      }
    }

    private Employee employee;
    /// <summary>
    /// Pairs with a collection on Employee that uses the same association name, and both sides must
    /// use the same string.
    /// </summary>
    [Association("Employee-BenefitEnrollments", typeof(Employee))]
    public Employee Employee
    {
      get
      {
        return employee;
      }
      set
      {
        SetPropertyValue("Employee", ref employee, value);
      }
    }
  }
}
