/*
 * Seeds the database after each schema update. It first registers a fixed list of report layouts,
 * then lookup records: positions, a department, countries, job categories, languages, licenses and
 * a plan type. Each item is looked up by name or title through the shared Session and created only
 * when no match exists, so repeated runs do not add duplicates. Objects found or created earlier
 * feed later ones. The department and positions are assigned to two seed employees, and the
 * region, sub-region, rating and those employees are created only inside the branch that first
 * creates the Spain country. CreateReport keys reports on ReportData.Name in the same way.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp.Updating;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Reports;
using DevExpress.ExpressApp.DC.Xpo;
using DevExpress.XtraReports.UI;
using TMS.Module.EmployeeProfile.Benefits;

namespace TMS.Module.EmployeeProfile {
    public class Updater : ModuleUpdater
    {
        /// <summary>
        /// The session and current database version go straight to ModuleUpdater, which exposes the
        /// session as the Session property that every lookup below uses.
        /// </summary>
        public Updater(Session session, Version currentDBVersion)
            : base(session, currentDBVersion)
        {
        }

        /// <summary>
        /// XAF calls this after the schema is up to date, so every table queried or written here
        /// already exists.
        /// </summary>
        public override void UpdateDatabaseAfterUpdateSchema()
        {
            base.UpdateDatabaseAfterUpdateSchema();

            // Each string must match both the stored ReportData name and an embedded .repx
            // resource name. Changing one without the other either adds a second report on the
            // next run or fails to find a layout.
            CreateReport("Employees - Employee Grouped By Position Report");
            CreateReport("Employees - Employee Grouped By Department Report");
            CreateReport("Employees - Employee Grouped By Manager Report");
            CreateReport("Employees - Employee Grouped By Location Report");
            CreateReport("Employees - Employee Grouped By Status Report");
            CreateReport("Employees - Employee Phone Numbers Report");
            CreateReport("Employees - Employee Biodata Report");
            CreateReport("Employees - Employee Birthday Report");
            CreateReport("Employees - Employee Employment Report");
            CreateReport("Employees - Employee Termination Report");
            CreateReport("Employees - Employee Job Category Summary Report");
            CreateReport("Employees - Employee Anniversary Report");
            CreateReport("Employees - Employee Benefit Enrollment Report");

            // FindObject returns the first object matching the parsed criteria, or null. Only null
            // leads to creation, and this find-or-create pattern repeats for every seed item
            // below. The value is quoted as a string literal inside the criteria text.
            Position currentDeveloperPosition = Session.FindObject<Position>(CriteriaOperator.Parse("Title == 'Developer'"));
            if (currentDeveloperPosition == null)
            {
                currentDeveloperPosition = new Position(Session);
                currentDeveloperPosition.Title = "Developer";
                currentDeveloperPosition.Save();
            }

            Position currentManagerPosition = Session.FindObject<Position>(CriteriaOperator.Parse("Title == 'Manager'"));
            if (currentManagerPosition == null)
            {
                currentManagerPosition = new Position(Session);
                currentManagerPosition.Title = "Manager";
                currentManagerPosition.Save();
            }

            // Office "205" is set only when the department is created. An existing Engineering
            // department keeps whatever office it already has.
            Department engineeringDepartment = Session.FindObject<Department>(CriteriaOperator.Parse("Title == 'Engineering'"));
            if (engineeringDepartment == null)
            {
                engineeringDepartment = new Department(Session);
                engineeringDepartment.Title = "Engineering";
                engineeringDepartment.Office = "205";
                engineeringDepartment.Save();
            }

            // The first five countries are only ensured to exist; only the sixth is used later in
            // this method.
            Country currentCountry1 = Session.FindObject<Country>(CriteriaOperator.Parse("Name == 'Malaysia'"));
            if (currentCountry1 == null)
            {
                currentCountry1 = new Country(Session);
                currentCountry1.Name = "Malaysia";
                currentCountry1.Save();
            }

            Country currentCountry2 = Session.FindObject<Country>(CriteriaOperator.Parse("Name == 'Singapore'"));
            if (currentCountry2 == null)
            {
                currentCountry2 = new Country(Session);
                currentCountry2.Name = "Singapore";
                currentCountry2.Save();
            }

            Country currentCountry3 = Session.FindObject<Country>(CriteriaOperator.Parse("Name == 'Australia'"));
            if (currentCountry3 == null)
            {
                currentCountry3 = new Country(Session);
                currentCountry3.Name = "Australia";
                currentCountry3.Save();
            }

            Country currentCountry4 = Session.FindObject<Country>(CriteriaOperator.Parse("Name == 'United States'"));
            if (currentCountry4 == null)
            {
                currentCountry4 = new Country(Session);
                currentCountry4.Name = "United States";
                currentCountry4.Save();
            }

            Country currentCountry5 = Session.FindObject<Country>(CriteriaOperator.Parse("Name == 'United Kingdom'"));
            if (currentCountry5 == null)
            {
                currentCountry5 = new Country(Session);
                currentCountry5.Name = "United Kingdom";
                currentCountry5.Save();
            }

            // Everything inside this branch runs only on the run that creates Spain. Once Spain
            // exists, the region, sub-region, rating and both seed employees are never recreated,
            // even if they are later deleted.
            Country currentCountry6 = Session.FindObject<Country>(CriteriaOperator.Parse("Name == 'Spain'"));
            if (currentCountry6 == null)
            {
                currentCountry6 = new Country(Session);
                currentCountry6.Name = "Spain";
                currentCountry6.Save();

                // The region and sub-region are saved as separate objects, and each is saved
                // before it is referenced.
                RegionObject region = new RegionObject(Session);
                region.Region = "Selangor";
                region.Save();

                SubRegionObject sub = new SubRegionObject(Session);
                sub.SubRegion = "Klang";
                sub.Save();

                // The rating links the region and sub-region through its own Region and SubRegion
                // properties.
                EmployeeRatingByRegion rating = new EmployeeRatingByRegion(Session);
                rating.Region = region;
                rating.SubRegion = sub;
                rating.Save();

                // The lookup matches on both first and last name. If a match exists, none of the
                // fields set below are applied to it.
                Employee mary = Session.FindObject<Employee>(CriteriaOperator.Parse("FirstName == 'Mary' && LastName == 'Tellitson'"));
                if (mary == null) {
                    mary = new Employee(Session);
                    mary.FirstName = "Mary";
                    mary.LastName = "Tellitson";
                    mary.Email = "mary_tellitson@demo.example";
                    mary.Birthday = new DateTime(1980, 11, 27);
                    mary.Department = engineeringDepartment;
                    mary.Position = currentManagerPosition;
                    // RegionId is assigned the SubRegionObject itself, so the employee points at
                    // the sub-region just created.
                    mary.RegionId = sub;
                    Address homeAddress = new Address(Session);
                    // The home address references the Spain country created at the top of this
                    // branch.
                    homeAddress.Country = currentCountry6;
                    homeAddress.City = "Terrasa";
                    homeAddress.Street = "Sant Pere 1";
                    homeAddress.ZipPostal = "08221";
                    // Rating is a float, so the literal needs the F suffix.
                    mary.Rating = 5.0F;
                    mary.Address1 = homeAddress;
                    mary.Save();
                }

                // Same find-or-create pattern as the employee above. This employee gets the
                // developer position and a higher rating of 10.
                Employee john = Session.FindObject<Employee>(CriteriaOperator.Parse("FirstName == 'John' && LastName == 'Nilsen'"));
                if (john == null) {
                    john = new Employee(Session);
                    john.FirstName = "John";
                    john.LastName = "Nilsen";
                    john.Email = "john_nilsen@demo.example";
                    john.Birthday = new DateTime(1981, 10, 3);
                    john.Department = engineeringDepartment;
                    john.Position = currentDeveloperPosition;
                    john.RegionId = sub;
                    john.Rating = 10.0F;
                    Address homeAddress = new Address(Session);
                    homeAddress.Country = currentCountry6;
                    homeAddress.City = "Terrasa";
                    homeAddress.Street = "Sant Pau 12";
                    homeAddress.ZipPostal = "08221";
                    john.Address1 = homeAddress;
                    john.Save();
                }
            }

            // The eight job categories are keyed only on Name, exactly as written. Editing one of
            // these strings seeds a new row on the next run instead of renaming the existing one.
            JobCategory officialAndAdministratorsCategory = Session.FindObject<JobCategory>(CriteriaOperator.Parse("Name == 'Official and Administrators'"));
            if (officialAndAdministratorsCategory == null)
            {
                officialAndAdministratorsCategory = new JobCategory(Session);
                officialAndAdministratorsCategory.Name = "Official and Administrators";
                officialAndAdministratorsCategory.Save();
            }

            JobCategory professionalsCategory = Session.FindObject<JobCategory>(CriteriaOperator.Parse("Name == 'Professionals'"));
            if (professionalsCategory == null)
            {
                professionalsCategory = new JobCategory(Session);
                professionalsCategory.Name = "Professionals";
                professionalsCategory.Save();
            }

            JobCategory techniciansCategory = Session.FindObject<JobCategory>(CriteriaOperator.Parse("Name == 'Technicians'"));
            if (techniciansCategory == null)
            {
                techniciansCategory = new JobCategory(Session);
                techniciansCategory.Name = "Technicians";
                techniciansCategory.Save();
            }

            JobCategory protectiveServiceWorkersCategory = Session.FindObject<JobCategory>(CriteriaOperator.Parse("Name == 'Protective Service Workers'"));
            if (protectiveServiceWorkersCategory == null)
            {
                protectiveServiceWorkersCategory = new JobCategory(Session);
                protectiveServiceWorkersCategory.Name = "Protective Service Workers";
                protectiveServiceWorkersCategory.Save();
            }

            JobCategory paraProfessionalsCategory = Session.FindObject<JobCategory>(CriteriaOperator.Parse("Name == 'Para Professionals'"));
            if (paraProfessionalsCategory == null)
            {
                paraProfessionalsCategory = new JobCategory(Session);
                paraProfessionalsCategory.Name = "Para Professionals";
                paraProfessionalsCategory.Save();
            }

            JobCategory administrativeSupportsCategory = Session.FindObject<JobCategory>(CriteriaOperator.Parse("Name == 'Administrative Supports'"));
            if (administrativeSupportsCategory == null)
            {
                administrativeSupportsCategory = new JobCategory(Session);
                administrativeSupportsCategory.Name = "Administrative Supports";
                administrativeSupportsCategory.Save();
            }

            JobCategory skilledCraftWorkersCategory = Session.FindObject<JobCategory>(CriteriaOperator.Parse("Name == 'Skilled Craft Workers'"));
            if (skilledCraftWorkersCategory == null)
            {
                skilledCraftWorkersCategory = new JobCategory(Session);
                skilledCraftWorkersCategory.Name = "Skilled Craft Workers";
                skilledCraftWorkersCategory.Save();
            }

            JobCategory serviceMaintenanceCategory = Session.FindObject<JobCategory>(CriteriaOperator.Parse("Name == 'Service Maintenance'"));
            if (serviceMaintenanceCategory == null)
            {
                serviceMaintenanceCategory = new JobCategory(Session);
                serviceMaintenanceCategory.Name = "Service Maintenance";
                serviceMaintenanceCategory.Save();
            }

            // Languages follow the same name-keyed pattern. None of the returned objects is used
            // afterward in this method.
            Language currentLanguage1 = Session.FindObject<Language>(CriteriaOperator.Parse("Name == 'English'"));
            if (currentLanguage1 == null)
            {
                currentLanguage1 = new Language(Session);
                currentLanguage1.Name = "English";
                currentLanguage1.Save();
            }

            Language currentLanguage2 = Session.FindObject<Language>(CriteriaOperator.Parse("Name == 'Chinese'"));
            if (currentLanguage2 == null)
            {
                currentLanguage2 = new Language(Session);
                currentLanguage2.Name = "Chinese";
                currentLanguage2.Save();
            }

            Language currentLanguage3 = Session.FindObject<Language>(CriteriaOperator.Parse("Name == 'Malay'"));
            if (currentLanguage3 == null)
            {
                currentLanguage3 = new Language(Session);
                currentLanguage3.Name = "Malay";
                currentLanguage3.Save();
            }

            // Licenses are ensured the same way and are not referenced again here.
            License currentLicense1 = Session.FindObject<License>(CriteriaOperator.Parse("Name == 'Driving'"));
            if (currentLicense1 == null)
            {
                currentLicense1 = new License(Session);
                currentLicense1.Name = "Driving";
                currentLicense1.Save();
            }

            License currentLicense2 = Session.FindObject<License>(CriteriaOperator.Parse("Name == 'Professional'"));
            if (currentLicense2 == null)
            {
                currentLicense2 = new License(Session);
                currentLicense2.Name = "Professional";
                currentLicense2.Save();
            }

            // "Medical" is seeded as a PlanType, the type that EmployeeBenefitProvider.PlanType
            // references.
            PlanType currentPlanType = Session.FindObject<PlanType>(CriteriaOperator.Parse("Name == 'Medical'"));
            if (currentPlanType == null)
            {
                currentPlanType = new PlanType(Session);
                currentPlanType.Name = "Medical";
                currentPlanType.Save();
            }
        }

        /// <summary>
        /// Adds a report only when no ReportData with this name exists. It fills the new record
        /// from the embedded layout whose resource name is built from reportName.
        /// </summary>
        private void CreateReport(string reportName)
        {
            // BinaryOperator compares Name for equality without parsing the value as criteria
            // text, so quotes or operators inside a report name cannot break the lookup.
            ReportData reportData = Session.FindObject<ReportData>(new BinaryOperator("Name", reportName));
            if (reportData == null)
            {
                reportData = new ReportData(Session);

                // The report needs its own ObjectSpace over a new UnitOfWork on the same data
                // layer, plus a types adapter built from that layer's dictionary.
                XafReport report = new XafReport();
                report.ReportName = reportName;
                report.ObjectSpace = new ObjectSpace(new UnitOfWork(Session.DataLayer), new XpoTypesInfoAdapter(Session.DataLayer.Dictionary));

                // For "Employees - Employee Birthday Report" the resource name becomes
                // "TMS.Module.EmployeeProfile.EmbeddedReports.Employees - Employee Birthday
                // Report.repx". GetManifestResourceStream returns null when no resource has that
                // exact name.
                using (System.IO.Stream layout = GetType().Assembly.GetManifestResourceStream(
                    "TMS.Module.EmployeeProfile.EmbeddedReports." + reportName + ".repx"))
                {
                    // The layout is read while the stream is open, and the using block disposes
                    // the stream right after.
                    report.LoadLayout(layout);
                }

                // SaveXtraReport stores the loaded report into the ReportData object. Save then
                // persists that record through the session, so the layout must be loaded first.
                reportData.SaveXtraReport(report);

                reportData.Save();
            }
        }
    }
}
