/*
 * Holds one category rating inside an appraisal. Editing Rating makes the owning appraisal
 * recalculate its total.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.Performance.Appraisals {
  public class AppraisalResult : BaseObject {
    private RatingCategory ratingCategory;
    private ReviewRatingResult reviewRatingResult;
    public RatingCategory RatingCategory {
      get { return ratingCategory; }
      set { SetPropertyValue("RatingCategory", ref ratingCategory, value); }
    }
    public ReviewRatingResult ReviewRatingResult {
      get { return reviewRatingResult; }
      set { SetPropertyValue("ReviewRatingResult", ref reviewRatingResult, value); }
    }
    private double _Rating;
    /// <summary>
    /// ImmediatePostData makes the editor commit each change at once, so the parent total refreshes
    /// while the user edits. The recalculation is skipped when no appraisal is linked and while
    /// IsLoading is true, so XPO filling rows from the database triggers no pass over the
    /// collection. Only the total is refreshed, because a rating edit does not change the count.
    /// </summary>
    [ImmediatePostData]
    public double Rating {
      get { return _Rating; }
      set {
        SetPropertyValue<double>("Rating", ref _Rating, value);
        if (appraisal != null && !IsLoading) {
          appraisal.UpdateTotal();
        }
      }
    }
    private string comments;
    [Size(1073741823)]
    public string Comments {
      get { return comments; }
      set { SetPropertyValue<string>("Comments", ref comments, value); }
    }
    protected Appraisal appraisal;
    /// <summary>
    /// Back-reference of Appraisal.AppraisalResults. The Rating setter reaches the parent through
    /// this field.
    /// </summary>
    [Association("Appraisal-AppraisalResults")]
    [Persistent]
    public Appraisal Appraisal {
      get { return appraisal; }
      set { SetPropertyValue("Appraisal", ref appraisal, value); }
    }
    public AppraisalResult(Session session)
      : base(session) {
    }
    public override void AfterConstruction() {
      base.AfterConstruction();
    }
  }
}
