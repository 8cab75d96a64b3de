/*
 * Seeds the recruitment database after each schema update. It registers report layouts from
 * embedded resources, then creates standard lookup values, two sample candidates, requisition
 * statuses and two sample requisitions. Every seed step is find-or-create: it queries by a name, a
 * code, or a first and last name, and builds the object only when the query returns nothing, so
 * running the updater again adds no duplicates. Department and position are looked up before the
 * candidates because the candidates take them as references. Those two types are only read here
 * and never created.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Reports;
using System.Reflection;
using DevExpress.XtraReports.UI;
using DevExpress.ExpressApp.DC.Xpo;
using DevExpress.ExpressApp.DC;

using TMS.Module;
using TMS.Module.Competency;
using TMS.Module.EmployeeProfile;
using TMS.Module.Recruitment.Candidates;

namespace TMS.Module.Recruitment {
	public class Updater : ModuleUpdater {
        /// <summary>
        /// Every query and new object below uses the session passed in here; currentDBVersion goes
        /// to the base class unchanged.
        /// </summary>
        public Updater(Session session, System.Version currentDBVersion) : base(session, currentDBVersion) { }

        public override void UpdateDatabaseAfterUpdateSchema() {
            base.UpdateDatabaseAfterUpdateSchema();

            // Reports are registered first, separately from the data seeds. CreateReport maps each
            // name to an embedded .repx resource, so each name must match a resource in this
            // assembly exactly.
            CreateReport("Recruitment - Candidate Grouped By Position Report");
            CreateReport("Recruitment - Candidate Grouped By Source Report");
            CreateReport("Recruitment - Candidate Grouped By Rating Report");
            CreateReport("Recruitment - Candidate Grouped By Status Report");
            CreateReport("Recruitment - Candidate Interview Summary Report");
            CreateReport("Recruitment - Candidate Biodata Report");
            CreateReport("Recruitment - Requisition Grouped By Status Report");
            CreateReport("Recruitment - Requisition Grouped By Job Category Report");
            CreateReport("Recruitment - Requisition Grouped By Manager Report");

            // Matched by exact Name, so a rating renamed in the database is not found and a new
            // one with the original name is created on the next run.
            CandidateRating excellent = Session.FindObject<CandidateRating>(CriteriaOperator.Parse("Name == 'Excellent'"));
            if (excellent == null) {
                excellent = new CandidateRating(Session);
                excellent.Name = "Excellent";
                excellent.Save();
            }

            CandidateRating average = Session.FindObject<CandidateRating>(CriteriaOperator.Parse("Name == 'Average'"));
            if (average == null) {
                average = new CandidateRating(Session);
                average.Name = "Average";
                average.Save();
            }

            CandidateRating belowExpectation = Session.FindObject<CandidateRating>(CriteriaOperator.Parse("Name == 'Below Expectation'"));
            if (belowExpectation == null) {
                belowExpectation = new CandidateRating(Session);
                belowExpectation.Name = "Below Expectation";
                belowExpectation.Save();
            }

            // The three channel names are handled one by one: a missing one is created without
            // touching the others.
            ResumeChannel resumeLoader = Session.FindObject<ResumeChannel>(CriteriaOperator.Parse("Name == 'Resume Loader'"));
            if (resumeLoader == null) {
                resumeLoader = new ResumeChannel(Session);
                resumeLoader.Name = "Resume Loader";
                resumeLoader.Save();
            }

            ResumeChannel applyOnline = Session.FindObject<ResumeChannel>(CriteriaOperator.Parse("Name == 'Apply Online'"));
            if (applyOnline == null) {
                applyOnline = new ResumeChannel(Session);
                applyOnline.Name = "Apply Online";
                applyOnline.Save();
            }

            ResumeChannel emailExtractor = Session.FindObject<ResumeChannel>(CriteriaOperator.Parse("Name == 'Email Extractor'"));
            if (emailExtractor == null) {
                emailExtractor = new ResumeChannel(Session);
                emailExtractor.Name = "Email Extractor";
                emailExtractor.Save();
            }

            // Each item type is found or created on its own, so a database holding only 'Base
            // Salary' gains the two bonus types on the next run.
            JobOfferItemType baseSalaryItem = Session.FindObject<JobOfferItemType>(CriteriaOperator.Parse("Name == 'Base Salary'"));
            if (baseSalaryItem == null) {
                baseSalaryItem = new JobOfferItemType(Session);
                baseSalaryItem.Name = "Base Salary";
                baseSalaryItem.Save();
            }

            JobOfferItemType annualBonusItem = Session.FindObject<JobOfferItemType>(CriteriaOperator.Parse("Name == 'Annual Bonus'"));
            if (annualBonusItem == null) {
                annualBonusItem = new JobOfferItemType(Session);
                annualBonusItem.Name = "Annual Bonus";
                annualBonusItem.Save();
            }

            JobOfferItemType quarterlyBonusItem = Session.FindObject<JobOfferItemType>(CriteriaOperator.Parse("Name == 'Quarterly Bonus'"));
            if (quarterlyBonusItem == null) {
                quarterlyBonusItem = new JobOfferItemType(Session);
                quarterlyBonusItem.Name = "Quarterly Bonus";
                quarterlyBonusItem.Save();
            }

            // RatingType is a different type from CandidateRating, so 'Excellent' and 'Average'
            // are seeded again here without clashing with the ratings above.
            RatingType excellentRatingType = Session.FindObject<RatingType>(CriteriaOperator.Parse("Name == 'Excellent'"));
            if (excellentRatingType == null) {
                excellentRatingType = new RatingType(Session);
                excellentRatingType.Name = "Excellent";
                excellentRatingType.Save();
            }

            RatingType averageRatingType = Session.FindObject<RatingType>(CriteriaOperator.Parse("Name == 'Average'"));
            if (averageRatingType == null) {
                averageRatingType = new RatingType(Session);
                averageRatingType.Name = "Average";
                averageRatingType.Save();
            }

            RatingType notQualifiedRatingType = Session.FindObject<RatingType>(CriteriaOperator.Parse("Name == 'Not Qualified'"));
            if (notQualifiedRatingType == null) {
                notQualifiedRatingType = new RatingType(Session);
                notQualifiedRatingType.Name = "Not Qualified";
                notQualifiedRatingType.Save();
            }

            // Found but not created: if no Position titled 'Manager' or no Department titled
            // 'Development Department' exists, the value is null and the candidates below are
            // saved with that reference empty.
            Position positionManager = Session.FindObject<Position>(CriteriaOperator.Parse("Title == 'Manager'"));
            Position positionDeveloper = Session.FindObject<Position>(CriteriaOperator.Parse("Title == 'Developer'"));
            Department deptDevelopment = Session.FindObject<Department>(CriteriaOperator.Parse("Title == 'Development Department'"));

            // A candidate is matched on both first and last name. Only a newly created candidate
            // is given a department and position, so existing candidates keep what they have.
            Candidates.Candidate candidateJohnDoe = Session.FindObject<Candidates.Candidate>(CriteriaOperator.Parse("FirstName == 'John' && LastName == 'Doe'"));
            if (candidateJohnDoe == null) {
                candidateJohnDoe = new Candidates.Candidate(Session);
                candidateJohnDoe.FirstName = "John";
                candidateJohnDoe.LastName = "Doe";

                candidateJohnDoe.Department = deptDevelopment;
                candidateJohnDoe.Position = positionManager;

                candidateJohnDoe.Save();
            }

            Candidates.Candidate candidateJaneYoung = Session.FindObject<Candidates.Candidate>(CriteriaOperator.Parse("FirstName == 'Jane' && LastName == 'Young'"));
            if (candidateJaneYoung == null) {
                candidateJaneYoung = new Candidates.Candidate(Session);
                candidateJaneYoung.FirstName = "Jane";
                candidateJaneYoung.LastName = "Young";

                candidateJaneYoung.Department = deptDevelopment;
                candidateJaneYoung.Position = positionManager;

                candidateJaneYoung.Save();
            }

            // These statuses are created but not attached to the sample requisitions below, which
            // this code saves without setting a status.
            RequisitionStatus submittedRequisitionStatus = Session.FindObject<RequisitionStatus>(CriteriaOperator.Parse("Name == 'Submitted'"));
            if (submittedRequisitionStatus == null) {
                submittedRequisitionStatus = new RequisitionStatus(Session);
                submittedRequisitionStatus.Name = "Submitted";
                submittedRequisitionStatus.Save();
            }

            RequisitionStatus pendingApprovalRequisitionStatus = Session.FindObject<RequisitionStatus>(CriteriaOperator.Parse("Name == 'Pending Approval'"));
            if (pendingApprovalRequisitionStatus == null) {
                pendingApprovalRequisitionStatus = new RequisitionStatus(Session);
                pendingApprovalRequisitionStatus.Name = "Pending Approval";
                pendingApprovalRequisitionStatus.Save();
            }

            RequisitionStatus approvedRequisitionStatus = Session.FindObject<RequisitionStatus>(CriteriaOperator.Parse("Name == 'Approved'"));
            if (approvedRequisitionStatus == null) {
                approvedRequisitionStatus = new RequisitionStatus(Session);
                approvedRequisitionStatus.Name = "Approved";
                approvedRequisitionStatus.Save();
            }

            RequisitionStatus rejectedRequisitionStatus = Session.FindObject<RequisitionStatus>(CriteriaOperator.Parse("Name == 'Rejected'"));
            if (rejectedRequisitionStatus == null) {
                rejectedRequisitionStatus = new RequisitionStatus(Session);
                rejectedRequisitionStatus.Name = "Rejected";
                rejectedRequisitionStatus.Save();
            }

            // Requisitions are matched by JobCode alone: if 'ENG-001' already exists with another
            // title, that title is left unchanged.
            Requisition requisitionENG001 = Session.FindObject<Requisition>(CriteriaOperator.Parse("JobCode == 'ENG-001'"));
            if (requisitionENG001 == null) {
                requisitionENG001 = new Requisition(Session);
                requisitionENG001.JobCode = "ENG-001";
                requisitionENG001.JobTitle = "Senior Software Engineer";
                requisitionENG001.Save();
            }

            Requisition requisitionSAL001 = Session.FindObject<Requisition>(CriteriaOperator.Parse("JobCode == 'SAL-001'"));
            if (requisitionSAL001 == null) {
                requisitionSAL001 = new Requisition(Session);
                requisitionSAL001.JobCode = "SAL-001";
                requisitionSAL001.JobTitle = "Sales Executive";
                requisitionSAL001.Save();
            }
        }

        /// <summary>
        /// Registers one report layout under reportName only if no ReportData with that Name
        /// exists. An existing record is left as it is, so a changed embedded layout is not
        /// reloaded into it.
        /// </summary>
        private void CreateReport(string reportName) {
            ReportData reportData = Session.FindObject<ReportData>(new BinaryOperator("Name", reportName));
            if (reportData == null) {
                reportData = new ReportData(Session);
                XafReport report = new XafReport();
                report.ReportName = reportName;

                // The report gets its own ObjectSpace over a new UnitOfWork on the same data
                // layer, with type info from that layer's dictionary, and does not use the
                // updater's Session.
                report.ObjectSpace = new ObjectSpace(new UnitOfWork(Session.DataLayer), new XpoTypesInfoAdapter(Session.DataLayer.Dictionary));

                // The resource name is the EmbeddedReports prefix plus the report name plus .repx,
                // for example 'TMS.Module.Recruitment.EmbeddedReports.Recruitment - Candidate
                // Biodata Report.repx'; the stream is disposed once the layout is loaded.
                using (System.IO.Stream layout = this.GetType().Assembly.GetManifestResourceStream("TMS.Module.Recruitment.EmbeddedReports." + reportName + ".repx")) {
                    report.LoadLayout(layout);
                }
                // The layout is written into the ReportData before Save, so the saved record
                // carries it.
                reportData.SaveXtraReport(report);
                reportData.Save();
            }
        }
    }
}
