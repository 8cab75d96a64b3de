/*
 * Seeds this module's database content each time the schema is updated. It first imports four
 * report layouts embedded in the assembly, then makes sure the lookup rows exist: six review
 * rating results, four schedule types and four review statuses. Each item is searched for by name
 * and created only when the search returns nothing, so a rerun adds nothing and leaves edits to
 * other fields alone. Renaming a seeded row in the database makes the next run create a fresh row
 * under the original name.
 */
using System;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.DC.Xpo;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.Updating;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata.Helpers;
using DevExpress.XtraReports.UI;


using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent;
using TMS.Module.Performance.Appraisals;

namespace TMS.Module.Performance {
  public class Updater : ModuleUpdater {
    public Updater(Session session, Version currentDBVersion) :
      base(session, currentDBVersion) {
    }
    /// <summary>
    /// The base update runs first, then the reports, then the lookup rows. The lookup blocks do not
    /// depend on each other or on the reports.
    /// </summary>
    public override void UpdateDatabaseAfterUpdateSchema() {
      base.UpdateDatabaseAfterUpdateSchema();
      // Each name must match an embedded .repx resource exactly, because CreateReport builds the
      // resource name from it.
      CreateReport("Performance - Employee Performance Review Report");
      CreateReport("Performance - Employee Task Summary Report");
      CreateReport("Performance - Performance Review Grouped By Status Report");
      CreateReport("Performance - Performance Review Rating Report");

      RatingCategory ratingCategAttitude = Session.FindObject<RatingCategory>(
      CriteriaOperator.Parse("Name == 'Attitude'"));

      RatingCategory ratingCategCommunication = Session.FindObject<RatingCategory>(
      CriteriaOperator.Parse("Name == 'Communication'"));

      RatingCategory ratingCategLeadership = Session.FindObject<RatingCategory>(
      CriteriaOperator.Parse("Name == 'Leadership'"));

      // Points run from 0 for No Rating, then 1 for Exceptional Performance up to 5 for
      // Consistently Below Expectations, so among real ratings a lower point means a better
      // result. A point is set only when its row is created; an existing row keeps whatever point
      // it already has.
      ReviewRatingResult resultNoRating =
        Session.FindObject<
        ReviewRatingResult>(
          CriteriaOperator.Parse
          (
            "Name == 'No Rating'"));
      if (resultNoRating == null)
      {
        resultNoRating =
          new ReviewRatingResult(Session);
        resultNoRating.Name = "No Rating";
        resultNoRating.Point = 0;
        resultNoRating.Save();
      }
      
      ReviewRatingResult resultExceptionalPerformance =
        Session.FindObject<
        ReviewRatingResult>(
          CriteriaOperator.Parse
          (
            "Name == 'Exceptional Performance'"));
      if (resultExceptionalPerformance == null)
      {
        resultExceptionalPerformance =
          new ReviewRatingResult(Session);
        resultExceptionalPerformance.Name = "Exceptional Performance";
        resultExceptionalPerformance.Point = 1;
        resultExceptionalPerformance.Save();
      }
      ReviewRatingResult ratingResultConsistentlyExceedsExpectations =
        Session.FindObject<
        ReviewRatingResult>(
          CriteriaOperator.Parse
          (
            "Name == 'Consistently Exceeds Expectations'"));
      if (ratingResultConsistentlyExceedsExpectations == null )
      {
        ratingResultConsistentlyExceedsExpectations =
          new ReviewRatingResult(Session);
        ratingResultConsistentlyExceedsExpectations.Name =
          "Consistently Exceeds Expectations";
        ratingResultConsistentlyExceedsExpectations.Point = 2;
        ratingResultConsistentlyExceedsExpectations.Save();
      }
      ReviewRatingResult ratingResultMeetsExpectations =
        Session.FindObject<
        ReviewRatingResult>(
          CriteriaOperator.Parse
          (
            "Name == 'Meets Expectations'"));
      if (ratingResultMeetsExpectations == null)
      {
        ratingResultMeetsExpectations =
          new ReviewRatingResult(Session);
        ratingResultMeetsExpectations.Name = "Meets Expectations";
        ratingResultMeetsExpectations.Point = 3;
        ratingResultMeetsExpectations.Save();
      }
      ReviewRatingResult
        ratingResultOccasionallyBelowExpectations =
          Session.FindObject<ReviewRatingResult>
          (
            CriteriaOperator.Parse
            (
              "Name == 'Occasionally Below Expectations'"));
      if (ratingResultOccasionallyBelowExpectations == null )
      {
        ratingResultOccasionallyBelowExpectations =
          new ReviewRatingResult(Session);
        ratingResultOccasionallyBelowExpectations.Name =
          "Occasionally Below Expectations";
        ratingResultOccasionallyBelowExpectations.Point = 4;
        ratingResultOccasionallyBelowExpectations.Save();
      }
      
      ReviewRatingResult
        ratingResultConsistentlyBelowExpectations =
          Session.FindObject<ReviewRatingResult>
          (
            CriteriaOperator.Parse
            (
              "Name == 'Consistently Below Expectations'"));
      if (ratingResultConsistentlyBelowExpectations == null )
      {
        ratingResultConsistentlyBelowExpectations =
          new ReviewRatingResult(Session);
        ratingResultConsistentlyBelowExpectations.Name =
          "Consistently Below Expectations";
        ratingResultConsistentlyBelowExpectations.Point = 5;
        ratingResultConsistentlyBelowExpectations.Save();
      }
      // Schedule types are created with a name only, and Description stays empty.
      ScheduleType scheduleTypeAnnual =
        Session.FindObject<
        ScheduleType>(
          CriteriaOperator.Parse(
            "Name == 'Annual'"));
      if (scheduleTypeAnnual == null)
      {
        scheduleTypeAnnual = new ScheduleType(Session);
        scheduleTypeAnnual.Name = "Annual";
        scheduleTypeAnnual.Save();
      }
      ScheduleType scheduleTypeBiAnnual =
        Session.FindObject<ScheduleType>
        (
          CriteriaOperator.Parse("Name == 'Bi-Annual'"));
      if (scheduleTypeBiAnnual == null)
      {
        scheduleTypeBiAnnual = new ScheduleType(Session);
        scheduleTypeBiAnnual.Name = "Bi-Annual";
        scheduleTypeBiAnnual.Save();
      }
      ScheduleType scheduleTypeQuarterly =
        Session.FindObject<ScheduleType>(
          CriteriaOperator.Parse("Name == 'Quarterly'"));
      if (scheduleTypeQuarterly == null)
      {
        scheduleTypeQuarterly = new ScheduleType(Session);
        scheduleTypeQuarterly.Name = "Quarterly";
        scheduleTypeQuarterly.Save();
      }
      ScheduleType scheduleTypeMonthly =
        Session.FindObject<ScheduleType>
        (
          CriteriaOperator.Parse("Name == 'Monthly'"));
      if (scheduleTypeMonthly == null)
      {
        scheduleTypeMonthly = new ScheduleType(Session);
        scheduleTypeMonthly.Name = "Monthly";
        scheduleTypeMonthly.Save();
      }
      // Review statuses are seeded the same way, and only Name is assigned.
      ReviewStatus statusPending =
        Session.FindObject<ReviewStatus>(
          CriteriaOperator.Parse("Name == 'Pending'"));
      if (statusPending == null)
      {
        statusPending = new ReviewStatus(Session);
        statusPending.Name = "Pending";
        statusPending.Save();
      }
      ReviewStatus statusAccepted =
        Session.FindObject<ReviewStatus>
        (
          CriteriaOperator.Parse("Name == 'Accepted'"));
      if (statusAccepted == null )
      {
        statusAccepted =
          new ReviewStatus(Session);
        statusAccepted.Name = "Accepted";
        statusAccepted.Save();
      }
      
      ReviewStatus statusProcessing =
        Session.FindObject<ReviewStatus>
        (
          CriteriaOperator.Parse("Name == 'Processing'"));
      if (statusProcessing == null )
      {
        statusProcessing = new ReviewStatus(Session);
        statusProcessing.Name = "Processing";
        statusProcessing.Save();
      }
      ReviewStatus statusCompleted =
        Session.FindObject<ReviewStatus>
        (
          CriteriaOperator.Parse("Name == 'Completed'"));
      if (statusCompleted == null )
      {
        statusCompleted =
          new ReviewStatus(Session);
        statusCompleted.Name = "Completed";
        statusCompleted.Save();
      }
    }
    /// <summary>
    /// Creates a ReportData record for the given name unless one already exists. The layout comes
    /// from the assembly resource "TMS.Module.Performance.EmbeddedReports.&lt;name&gt;.repx". An
    /// existing record is never refreshed, so an edited .repx reaches only databases that do not
    /// yet hold that report.
    /// </summary>
    private void CreateReport(string reportName)
    {
      // BinaryOperator tests Name for equality, the same check the lookup rows express as parsed
      // criteria strings.
      ReportData report = Session.FindObject<ReportData>(new BinaryOperator("Name", reportName));
      if (report == null)
      {
        report = new ReportData(Session);
        XafReport xafReport = new XafReport();
        xafReport.ReportName = reportName;
        // The report gets its own object space over a new UnitOfWork on the updater session's data
        // layer, with type info taken from that layer's dictionary, rather than using the
        // updater's Session itself.
        xafReport.ObjectSpace = new ObjectSpace(new UnitOfWork(Session.DataLayer), new XpoTypesInfoAdapter(Session.DataLayer.Dictionary));

        // The using block disposes the resource stream once LoadLayout has read it.
        using (System.IO.Stream layout = GetType().Assembly.GetManifestResourceStream("TMS.Module.Performance.EmbeddedReports." + reportName + ".repx"))
        {
          xafReport.LoadLayout(layout);
        }

        // SaveXtraReport writes the loaded layout into the ReportData record. Save then saves that
        // record in the updater's Session.
        report.SaveXtraReport(xafReport);
        report.Save();
      }
    }
  }
}
