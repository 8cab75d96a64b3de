/*
 * Seeds the database after each schema update. It first makes sure the two succession plan reports
 * exist, then that High, Medium and Low entries exist for each of the contribution, potential and
 * leadership rank lookups. Every step looks for an existing object by name and creates one only
 * when none is found. Repeated runs therefore add nothing, and a partly seeded database only gets
 * the missing entries. Reports are built from layouts embedded in this assembly.
 */
using System;
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.DC.Xpo;
using DevExpress.Xpo.Metadata.Helpers;
using DevExpress.ExpressApp.DC;
using TMS.Module;

namespace TMS.Module.Succession
{		
	public class Updater : ModuleUpdater
	{
        public Updater(Session session, Version currentDBVersion) : base(session, currentDBVersion) { }
        public override void UpdateDatabaseAfterUpdateSchema()
        {
            base.UpdateDatabaseAfterUpdateSchema();

            // These names must match the embedded resource file names exactly, since CreateReport
            // builds the resource name from them.
            CreateReport("Succession - Employee Succession Plan Report");
            CreateReport("Succession - Employee Succession Plan Grouped By Department Report");

            // The match is on Name, so if a seeded rank has been renamed, the next run creates a
            // new one under the original name.
            if (Session.FindObject<ContributionRank>(CriteriaOperator.Parse("Name == 'High'")) == null)
            {

                ContributionRank contributionRank1 = new ContributionRank(Session);
                contributionRank1.Name = "High";
                contributionRank1.Save();          

            }
            if (Session.FindObject<ContributionRank>(CriteriaOperator.Parse("Name == 'Medium'")) == null)
            {

                ContributionRank contributionRank2 = new ContributionRank(Session);
                contributionRank2.Name = "Medium";
                contributionRank2.Save();

            }
            if (Session.FindObject<ContributionRank>(CriteriaOperator.Parse("Name == 'Low'")) == null)
            {

                ContributionRank contributionRank3 = new ContributionRank(Session);
                contributionRank3.Name = "Low";
                contributionRank3.Save();

            }
            if (Session.FindObject<PotentialRank>(CriteriaOperator.Parse("Name == 'High'")) == null)
            {

                PotentialRank potentialRank1 = new PotentialRank(Session);
                potentialRank1.Name = "High";
                potentialRank1.Save();

            }
            if (Session.FindObject<PotentialRank>(CriteriaOperator.Parse("Name == 'Medium'")) == null)
            {

                PotentialRank potentialRank2 = new PotentialRank(Session);
                potentialRank2.Name = "Medium";
                potentialRank2.Save();

            }
            if (Session.FindObject<PotentialRank>(CriteriaOperator.Parse("Name == 'Low'")) == null)
            {

                PotentialRank potentialRank3 = new PotentialRank(Session);
                potentialRank3.Name = "Low";
                potentialRank3.Save();

            }
            if (Session.FindObject<LeadershipRank>(CriteriaOperator.Parse("Name == 'High'")) == null)
            {

                LeadershipRank leadershipRank1 = new LeadershipRank(Session);
                leadershipRank1.Name = "High";
                leadershipRank1.Save();

            }
            if (Session.FindObject<LeadershipRank>(CriteriaOperator.Parse("Name == 'Medium'")) == null)
            {

                LeadershipRank leadershipRank2 = new LeadershipRank(Session);
                leadershipRank2.Name = "Medium";
                leadershipRank2.Save();

            }
            if (Session.FindObject<LeadershipRank>(CriteriaOperator.Parse("Name == 'Low'")) == null)
            {

                LeadershipRank leadershipRank3 = new LeadershipRank(Session);
                leadershipRank3.Name = "Low";
                leadershipRank3.Save();

            }
        }
        private void CreateReport(string reportName)
        {
            // The lookup by Name means each report is seeded once; an existing report, even one
            // edited by users, is left as is.
            ReportData employeeReport = Session.FindObject<ReportData>(new BinaryOperator("Name", reportName));
            if (employeeReport == null)
            {
                employeeReport = new ReportData(Session);

                XafReport report = new XafReport();
                report.ReportName = reportName;

          
                // Gives the report its own object space on a new UnitOfWork over the same data
                // layer, rather than the updater's session.
                report.ObjectSpace = new ObjectSpace(new UnitOfWork(Session.DataLayer), new XpoTypesInfoAdapter(Session.DataLayer.Dictionary));

                // The resource name is the namespace-qualified folder prefix plus the report name
                // and .repx, for example 'TMS.Module.Succession.EmbeddedReports.Succession -
                // Employee Succession Plan Report.repx'; the stream is disposed once the layout is
                // loaded.
                using (System.IO.Stream layout = this.GetType().Assembly.GetManifestResourceStream("TMS.Module.Succession.EmbeddedReports." + reportName + ".repx"))
                {
                    report.LoadLayout(layout);
                }

                // Stores the loaded layout in the ReportData record before that record is saved to
                // the session.
                employeeReport.SaveXtraReport(report);
                employeeReport.Save();

            }
        } 
	}
}
