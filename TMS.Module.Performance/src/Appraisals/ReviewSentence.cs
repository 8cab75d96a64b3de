using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace TMS.Module.Performance.Appraisals {
  /// <summary>
  /// Stores a sentence keyed by category and an integer rating. Nothing here ties Rating to the
  /// ReviewRatingResult points.
  /// </summary>
  [NavigationItem("Performance")]
  [DefaultClassOptions]
  public class ReviewSentence : BaseObject {
    private RatingCategory ratingCategory;
    private int rating;
    private String sentence;

        public ReviewSentence(Session session) : base(session) { }
    public RatingCategory RatingCategory
    {
      get { return ratingCategory; }
      set { SetPropertyValue("RatingCategory", ref ratingCategory, value); }
    }
    public int Rating {
      get { return rating; }
      set { SetPropertyValue("Rating", ref rating, value); }
    }
    public String Sentence {
      get { return sentence; }
      set { SetPropertyValue("Sentence", ref sentence, value); }
    }
  }
}
