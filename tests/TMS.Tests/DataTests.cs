/*
 * Exercises the persistent business classes and the module updaters against a file-backed XPO
 * database. xUnit builds a new instance of this class for each test, so each test gets its own
 * temporary file. Open builds a fresh dictionary and data layer over that file, and every Session
 * or UnitOfWork opened on it sees only what earlier commits wrote, so "reload" checks really go
 * through the database. Run executes one module updater and commits its work. RunTwiceAddsNothing
 * counts rows per concrete class, runs the updater again and requires identical counts, which
 * proves seeding is idempotent. Dispose clears the current security user and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Updating;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;
using TMS.Module;
using TMS.Module.Competency;
using TMS.Module.EmployeeProfile;
using TMS.Module.Performance;
using TMS.Module.Performance.Appraisals;
using TMS.Module.Performance.Objectives;
using TMS.Module.Recruitment;
using TMS.Module.Recruitment.BackgroundChecks;
using TMS.Module.Recruitment.Candidates;
using TMS.Module.Succession;
using Xunit;

namespace TMS.Tests {
    public class DataTests : IDisposable {
        /// <summary>
        /// A new path per instance, and so per test, keeps tests from seeing each other's data.
        /// </summary>
        readonly string file = TempFiles.NewPath("tms-data-", ".db");

        /// <summary>
        /// The user set by a test is reset so it does not carry into other tests. A delete that
        /// fails with an IOException is ignored, so cleanup never fails a test.
        /// </summary>
        public void Dispose() {
            SecuritySystem.SetUser(null, null);
            try { File.Delete(file); } catch (IOException) { }
        }

        /// <summary>
        /// Every call creates a new XPDictionary and data layer. Class infos are collected from
        /// each assembly whose persistent types these tests touch, so their tables and references
        /// resolve.
        /// </summary>
        IDataLayer Open() {
            XPDictionary dictionary = new XPDictionary();
            dictionary.CollectClassInfos(typeof(BaseObject).Assembly, typeof(Company).Assembly, typeof(Competence).Assembly,
                typeof(Employee).Assembly, typeof(Appraisal).Assembly, typeof(Candidate).Assembly, typeof(Succession).Assembly);
            return XpoDefault.GetDataLayer("Data Source=" + file, dictionary);
        }

        /// <summary>
        /// The updater receives a UnitOfWork and version 1.0. Nothing it seeds reaches the file
        /// until the CommitChanges after UpdateDatabaseAfterUpdateSchema.
        /// </summary>
        void Run(Func<Session, Version, ModuleUpdater> create) {
            UnitOfWork uow = new UnitOfWork(Open());
            create(uow, new Version(1, 0)).UpdateDatabaseAfterUpdateSchema();
            uow.CommitChanges();
        }

        /// <summary>
        /// Each call reads through a new Session. When no criteria text is given, every object of
        /// the type is returned; tests rely on this for their counts.
        /// </summary>
        List<T> All<T>(string criteria = null) {
            return new Session(Open()).GetObjects(typeof(T), CriteriaOperator.Parse(criteria)).Cast<T>().ToList();
        }

        /// <summary>
        /// The snapshot maps each concrete class's full name to its object count, so any extra row
        /// in any table changes the dictionary.
        /// </summary>
        Dictionary<string, int> RowCounts() {
            Session s = new Session(Open());
            return s.Dictionary.Classes.Where(c => !c.IsAbstract).ToDictionary(c => c.FullName, c => s.GetObjects(c.ClassType, null).Count);
        }

        /// <summary>
        /// This must follow an earlier Run of the same updater. The second run passes only if no
        /// class gains a row, for example when each seed checks for an existing record first.
        /// </summary>
        void RunTwiceAddsNothing(Func<Session, Version, ModuleUpdater> create) {
            Dictionary<string, int> before = RowCounts();
            Run(create);
            Assert.Equal(before, RowCounts());
        }

        [Fact]
        public void CompetencyUpdaterSeedsTypesAndCompetencesOnce() {
            Run((s, v) => new TMS.Module.Competency.Updater(s, v));
            // Three competence types, compared sorted by name, and eleven competences, each of
            // which must point to a type.
            Assert.Equal(new[] { "Behaviour", "Knowledge", "Skill" }, All<CompetenceType>().Select(t => t.Name).OrderBy(n => n));
            List<Competence> competences = All<Competence>();
            Assert.Equal(11, competences.Count);
            Assert.All(competences, c => Assert.NotNull(c.CompetenceType));
            RunTwiceAddsNothing((s, v) => new TMS.Module.Competency.Updater(s, v));
        }

        [Fact]
        public void EmployeeProfileUpdaterSeedsEmployeesWithTheirLookups() {
            Run((s, v) => new TMS.Module.EmployeeProfile.Updater(s, v));
            // The seeded employee is looked up by first and last name. Department, position,
            // sub-region and the country of Address1 must all be filled from the seeded lookups.
            Employee mary = All<Employee>("FirstName == 'Mary' && LastName == 'Tellitson'").Single();
            Assert.Equal("Engineering", mary.Department.Title);
            Assert.Equal("Manager", mary.Position.Title);
            Assert.Equal("Klang", mary.RegionId.SubRegion);
            Assert.Equal("Spain", mary.Address1.Country.Name);
            Employee john = All<Employee>("FirstName == 'John' && LastName == 'Nilsen'").Single();
            Assert.Equal("Developer", john.Position.Title);
            Assert.Equal(10.0f, john.Rating);
            // Lookup counts: six countries, eight job categories, three languages.
            Assert.Equal(6, All<Country>().Count);
            Assert.Equal(8, All<JobCategory>().Count);
            Assert.Equal(3, All<Language>().Count);
            RunTwiceAddsNothing((s, v) => new TMS.Module.EmployeeProfile.Updater(s, v));
        }

        [Fact]
        public void PerformanceUpdaterSeedsLookupsOnce() {
            Run((s, v) => new TMS.Module.Performance.Updater(s, v));
            Assert.Equal(6, All<ReviewRatingResult>().Count);
            Assert.Equal(4, All<ScheduleType>().Count);
            Assert.Equal(4, All<ReviewStatus>().Count);
            RunTwiceAddsNothing((s, v) => new TMS.Module.Performance.Updater(s, v));
        }

        [Fact]
        public void RecruitmentUpdaterSeedsLookupsCandidatesAndRequisitionsOnce() {
            // EmployeeProfile seeding runs first, then Recruitment. Every seeded candidate must
            // end up pointing at a position titled Manager.
            Run((s, v) => new TMS.Module.EmployeeProfile.Updater(s, v));
            Run((s, v) => new TMS.Module.Recruitment.Updater(s, v));
            Assert.Equal(3, All<CandidateRating>().Count);
            Assert.Equal(3, All<ResumeChannel>().Count);
            Assert.Equal(4, All<RequisitionStatus>().Count);
            // Two requisitions and two candidates, each compared in sorted order so storage order
            // does not matter.
            Assert.Equal(new[] { "ENG-001", "SAL-001" }, All<Requisition>().Select(r => r.JobCode).OrderBy(c => c));
            List<Candidate> candidates = All<Candidate>();
            Assert.Equal(new[] { "Jane Young", "John Doe" }, candidates.Select(c => c.FullName).OrderBy(n => n));
            Assert.All(candidates, c => Assert.Equal("Manager", c.Position.Title));
            RunTwiceAddsNothing((s, v) => new TMS.Module.Recruitment.Updater(s, v));
        }

        [Fact]
        public void SuccessionUpdaterSeedsRanksOnce() {
            // Three ranks each for contribution, potential and leadership.
            Run((s, v) => new TMS.Module.Succession.Updater(s, v));
            Assert.Equal(3, All<ContributionRank>().Count);
            Assert.Equal(3, All<PotentialRank>().Count);
            Assert.Equal(3, All<LeadershipRank>().Count);
            RunTwiceAddsNothing((s, v) => new TMS.Module.Succession.Updater(s, v));
        }

        [Fact]
        public void SavingStampsCompanyAndCreatorAndLaterSavesKeepTheCreator() {
            UnitOfWork uow = new UnitOfWork(Open());
            // The company and a user named admin are committed before the user becomes current, so
            // the user's Oid exists when saves are stamped.
            Company company = Company.GetInstance(uow);
            User user = new User(uow) { UserName = "admin" };
            uow.CommitChanges();
            SecuritySystem.SetUser(user.Oid, "admin");

            Employee employee = new Employee(uow) { FirstName = "Ann", LastName = "Lee" };
            Appraisal appraisal = new Appraisal(uow) { Appraisee = employee };
            Objective objective = new Objective(uow);
            Succession succession = new Succession(uow) { Employee = employee, Name = "typed by hand" };
            Competence competence = new Competence(uow) { Name = "Go" };
            // One commit saves all five objects: employee, appraisal, objective, succession and
            // competence. The reads below check what that save stamped on each.
            uow.CommitChanges();

            Session fresh = new Session(Open());
            // Employee, appraisal and succession get the company reference. Appraisal, objective
            // and competence get CreatedBy set to the user's Oid as a string.
            Assert.Equal(company.Oid, fresh.GetObjectByKey<Employee>(employee.Oid).Company.Oid);
            Appraisal a = fresh.GetObjectByKey<Appraisal>(appraisal.Oid);
            Assert.Equal(company.Oid, a.Company.Oid);
            Assert.Equal(user.Oid.ToString(), a.CreatedBy);
            Assert.Equal(user.Oid.ToString(), fresh.GetObjectByKey<Objective>(objective.Oid).CreatedBy);
            Assert.Equal(user.Oid.ToString(), fresh.GetObjectByKey<Competence>(competence.Oid).CreatedBy);
            Succession s = fresh.GetObjectByKey<Succession>(succession.Oid);
            Assert.Equal(company.Oid, s.Company.Oid);
            // The name typed by hand is replaced by the employee's full name: FirstName "Ann" and
            // LastName "Lee" give "Ann Lee".
            Assert.Equal("Ann Lee", s.Name);

            // Another user edits and saves on a later day: creator and creation date stay.
            BaseObject[] dated = { new CompetenceDevelopmentPlan(uow), new CompetenceProfile(uow), new LearningAction(uow), new LearningResource(uow) };
            // The second user is committed first, so its Oid is valid when it becomes current.
            User other = new User(uow) { UserName = "other" };
            uow.CommitChanges();
            SecuritySystem.SetUser(other.Oid, "other");
            // A separate UnitOfWork on a new layer loads the saved rows, so these edits are later
            // saves of existing objects, not first saves.
            UnitOfWork later = new UnitOfWork(Open());
            later.GetObjectByKey<Appraisal>(appraisal.Oid).Goals = "edited";
            later.GetObjectByKey<Objective>(objective.Oid).Name = "edited";
            later.GetObjectByKey<Competence>(competence.Oid).Name = "edited";
            later.GetObjectByKey<Succession>(succession.Oid).Name = "edited";
            foreach (BaseObject d in dated) {
                BaseObject loaded = (BaseObject)later.GetObjectByKey(d.GetType(), d.Oid);
                // Reflection writes the private _CreatedDate field on the loaded copy to a fixed
                // past date, standing in for an earlier creation day. Title is then changed so the
                // object is dirty and gets saved again. The final assert shows that a later save
                // keeps that date instead of overwriting it.
                d.GetType().GetField("_CreatedDate", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(loaded, new DateTime(2020, 1, 2));
                d.GetType().GetProperty("Title").SetValue(loaded, "edited");
            }
            later.CommitChanges();
            fresh = new Session(Open());
            // After the other user's save, CreatedBy on each record still holds the first user's
            // Oid.
            Assert.Equal(user.Oid.ToString(), fresh.GetObjectByKey<Appraisal>(appraisal.Oid).CreatedBy);
            Assert.Equal(user.Oid.ToString(), fresh.GetObjectByKey<Objective>(objective.Oid).CreatedBy);
            Assert.Equal(user.Oid.ToString(), fresh.GetObjectByKey<Competence>(competence.Oid).CreatedBy);
            Assert.Equal(user.Oid.ToString(), fresh.GetObjectByKey<Succession>(succession.Oid).CreatedBy);
            Assert.All(dated, d => Assert.Equal(new DateTime(2020, 1, 2), d.GetType().GetProperty("CreatedDate").GetValue(fresh.GetObjectByKey(d.GetType(), d.Oid))));
        }

        [Fact]
        public void WithoutCurrentUserCreatedByStaysEmpty() {
            // A new instance means Dispose has reset the current user. Commit then leaves
            // CreatedBy null, and Company stays null too.
            UnitOfWork uow = new UnitOfWork(Open());
            Appraisal appraisal = new Appraisal(uow);
            uow.CommitChanges();
            Assert.Null(appraisal.CreatedBy);
            Assert.Null(appraisal.Company);
        }

        [Fact]
        public void AppraisalResultsKeepTotalAndCountBeforeAndAfterReload() {
            UnitOfWork uow = new UnitOfWork(Open());
            Appraisal appraisal = new Appraisal(uow);
            AppraisalResult first = new AppraisalResult(uow) { Rating = 3 };
            // The first result is linked through the collection and the second through its
            // Appraisal property. Both routes update the totals: 3 + 2 = 5 over 2 results.
            appraisal.AppraisalResults.Add(first);
            AppraisalResult second = new AppraisalResult(uow) { Rating = 2, Appraisal = appraisal };
            Assert.Equal(5, appraisal.TotalRating);
            Assert.Equal(2, appraisal.RatingsCount);
            // Changing a linked result's Rating updates the total at once: 4 + 2 = 6.
            first.Rating = 4;
            Assert.Equal(6, appraisal.TotalRating);
            uow.CommitChanges();

            UnitOfWork secondUow = new UnitOfWork(Open());
            Appraisal loaded = secondUow.GetObjectByKey<Appraisal>(appraisal.Oid);
            Assert.Equal(6, loaded.TotalRating);
            Assert.Equal(2, loaded.RatingsCount);
            // Loading the appraisal and reading its totals must not mark anything dirty.
            Assert.Empty(secondUow.GetObjectsToSave());
            loaded.AppraisalResults.Add(new AppraisalResult(secondUow) { Rating = 5 });
            // Adding a rating 5 gives 4 + 2 + 5 = 11 over 3. Setting the first result, the one
            // rated 4, to 1 gives 1 + 2 + 5 = 8.
            Assert.Equal(11, loaded.TotalRating);
            Assert.Equal(3, loaded.RatingsCount);
            loaded.AppraisalResults[0].Rating = 1;
            Assert.Equal(8, loaded.TotalRating);
            secondUow.CommitChanges();

            Appraisal third = new Session(Open()).GetObjectByKey<Appraisal>(appraisal.Oid);
            Assert.Equal(8, third.TotalRating);
            Assert.Equal(3, third.RatingsCount);
            // The stored totals must match aggregates computed by criteria over the collection;
            // Sum comes back as a double, 8.0.
            Assert.Equal(8.0, CriteriaOperator.Parse("AppraisalResults[].Sum(Rating)").Evaluate(third));
            Assert.Equal(3, CriteriaOperator.Parse("AppraisalResults[].Count()").Evaluate(third));
        }

        [Fact]
        public void DeletingAnAppraisalTakesItsResultsButNotItsNotes() {
            UnitOfWork uow = new UnitOfWork(Open());
            Appraisal appraisal = new Appraisal(uow);
            appraisal.AppraisalResults.Add(new AppraisalResult(uow) { Rating = 1 });
            AppraisalNote note = new AppraisalNote(uow) { Appraisal = appraisal };
            uow.CommitChanges();
            // After commit, the note set through its Appraisal reference shows up in the
            // appraisal's notes collection.
            Assert.Same(note, appraisal.AppraisalNotes.Cast<AppraisalNote>().Single());

            UnitOfWork other = new UnitOfWork(Open());
            // The delete runs in another UnitOfWork on a fresh layer. The results go with the
            // appraisal, while the note survives with its Appraisal reference cleared.
            other.GetObjectByKey<Appraisal>(appraisal.Oid).Delete();
            other.CommitChanges();
            Assert.Empty(All<Appraisal>());
            Assert.Empty(All<AppraisalResult>());
            Assert.Null(All<AppraisalNote>().Single().Appraisal);
        }

        [Fact]
        public void ManyToManyLinksAreSeenFromBothEndsAfterReload() {
            UnitOfWork uow = new UnitOfWork(Open());
            Competence java = new Competence(uow) { Name = "Java" };
            Competence sql = new Competence(uow) { Name = "SQL" };
            CompetenceProfile developer = new CompetenceProfile(uow) { Title = "Developer" };
            // One link is added from the profile side and one from the competence side; the
            // profile sees both at once.
            developer.Competences.Add(java);
            sql.CompetenceProfiles.Add(developer);
            Assert.Equal(2, developer.Competences.Count);
            uow.CommitChanges();

            Session fresh = new Session(Open());
            CompetenceProfile loaded = fresh.FindObject<CompetenceProfile>(CriteriaOperator.Parse("Title == 'Developer'"));
            Assert.Equal(new[] { "Java", "SQL" }, loaded.Competences.Select(c => c.Name).OrderBy(n => n));
            Competence loadedJava = fresh.FindObject<Competence>(CriteriaOperator.Parse("Name == 'Java'"));
            Assert.Same(loaded, loadedJava.CompetenceProfiles.Single());
            // Removing the link from the competence end updates the profile's collection in
            // memory. Because this is a plain Session rather than a UnitOfWork, Save writes the
            // change straight away, which the fresh session then confirms.
            loadedJava.CompetenceProfiles.Remove(loaded);
            Assert.Single(loaded.Competences);
            loadedJava.Save();
            Assert.Single(new Session(Open()).FindObject<CompetenceProfile>(null).Competences);
        }

        [Fact]
        public void OneToManyEndsStayInStep() {
            UnitOfWork uow = new UnitOfWork(Open());
            RegionObject region = new RegionObject(uow) { Region = "North" };
            SubRegionObject sub = new SubRegionObject(uow) { SubRegion = "N1" };
            // Adding to the region's collection sets the sub-region's RegionId.
            region.SubRegions.Add(sub);
            Assert.Same(region, sub.RegionId);
            // Setting RegionId adds the sub-region to the collection, and clearing it removes it
            // again. After commit only N1 stays linked.
            SubRegionObject other = new SubRegionObject(uow) { SubRegion = "N2", RegionId = region };
            Assert.Contains(other, region.SubRegions);
            other.RegionId = null;
            Assert.DoesNotContain(other, region.SubRegions);
            uow.CommitChanges();
            Assert.Equal("N1", new Session(Open()).FindObject<RegionObject>(null).SubRegions.Single().SubRegion);
        }

        [Fact]
        public void PlanLinkSuccessionRenameDocumentUriAndDefaultSessionWork() {
            UnitOfWork uow = new UnitOfWork(Open());
            Competence java = new Competence(uow) { Name = "Java" };
            CompetenceDevelopmentPlan plan = new CompetenceDevelopmentPlan(uow) { Title = "Learn", Competence = java };
            // Setting the plan's Competence adds the plan to that competence's collection, before
            // and after commit.
            Assert.Same(plan, java.CompetenceDevelopmentPlans.Single());
            Succession succession = new Succession(uow) { Name = "Plan A" };
            uow.CommitChanges();
            Assert.Equal(plan.Oid, new Session(Open()).GetObjectByKey<Competence>(java.Oid).CompetenceDevelopmentPlans.Single().Oid);

            bool renamed = false;
            // The handler records whether any PropertyChanged event named Name was raised.
            succession.PropertyChanged += (sender, e) => renamed |= e.PropertyName == "Name";
            succession.Name = "Plan B";
            Assert.True(renamed);
            uow.CommitChanges();
            Assert.Equal("Plan B", new Session(Open()).GetObjectByKey<Succession>(succession.Oid).Name);

            // ScreeningDocument's default member is Uri.
            Assert.Equal("Uri", uow.GetClassInfo(typeof(ScreeningDocument)).DefaultMember.Name);
            // The parameterless constructor places the object in Session.DefaultSession, where it
            // counts as new.
            Appraisal viaDefaultSession = new Appraisal();
            Assert.Same(Session.DefaultSession, viaDefaultSession.Session);
            Assert.True(Session.DefaultSession.IsNewObject(viaDefaultSession));
        }

        [Fact]
        public void RatingByRegionNarrowsSubRegionsAndEmployees() {
            UnitOfWork uow = new UnitOfWork(Open());
            RegionObject north = new RegionObject(uow) { Region = "North" };
            RegionObject south = new RegionObject(uow) { Region = "South" };
            SubRegionObject n1 = new SubRegionObject(uow) { SubRegion = "N1", RegionId = north };
            SubRegionObject n2 = new SubRegionObject(uow) { SubRegion = "N2", RegionId = north };
            SubRegionObject s1 = new SubRegionObject(uow) { SubRegion = "S1", RegionId = south };
            new Employee(uow) { FirstName = "A", RegionId = n1 };
            new Employee(uow) { FirstName = "B", RegionId = n2 };
            new Employee(uow) { FirstName = "C", RegionId = s1 };
            uow.CommitChanges();

            // The analysis object lives in a plain Session and is never saved. The sub-region
            // source is read through XPO member metadata.
            Session s = new Session(Open());
            EmployeeRatingByRegion analysis = new EmployeeRatingByRegion(s);
            XPBaseCollection subRegions = (XPBaseCollection)analysis.ClassInfo.FindMember("SubRegionsDataSource").GetValue(analysis);
            // With no region chosen, all three employees are listed and the sub-region source is
            // empty.
            Assert.Equal(3, analysis.Employees.Count);
            Assert.Equal(0, subRegions.Count);

            // Choosing North narrows sub-regions to N1 and N2 and employees to A and B. Choosing
            // N2 then leaves only B.
            analysis.Region = s.FindObject<RegionObject>(CriteriaOperator.Parse("Region == 'North'"));
            Assert.Equal(new[] { "N1", "N2" }, subRegions.Cast<SubRegionObject>().Select(x => x.SubRegion).OrderBy(x => x));
            Assert.Equal(new[] { "A", "B" }, analysis.Employees.Select(e => e.FirstName).OrderBy(x => x));

            analysis.SubRegion = subRegions.Cast<SubRegionObject>().Single(x => x.SubRegion == "N2");
            Assert.Equal("B", analysis.Employees.Single().FirstName);

            // Clearing Region empties the sub-region source again and brings all three employees
            // back.
            analysis.Region = null;
            Assert.Equal(0, subRegions.Count);
            Assert.Equal(3, analysis.Employees.Count);
        }

        [Fact]
        public void CompetenceNameIsRequiredOnSave() {
            Competence competence = new Competence(new UnitOfWork(Open()));
            // A new competence without a Name breaks exactly one Save rule, and that rule mentions
            // Name. Validate reports the same break by throwing ValidationException.
            IList<string> broken = RuleValidator.BrokenRules(competence, DefaultContexts.Save);
            Assert.Contains("Name", Assert.Single(broken));
            ValidationException e = Assert.Throws<ValidationException>(() => RuleValidator.Validate(new[] { competence }, DefaultContexts.Save));
            Assert.Contains("Name", e.Message);
            competence.Name = "Java";
            Assert.Empty(RuleValidator.BrokenRules(competence, DefaultContexts.Save));
        }

        [Fact]
        public void ChangingASavedEmployeeLeavesAnAuditEntry() {
            UnitOfWork uow = new UnitOfWork(Open());
            Employee employee = new Employee(uow) { FirstName = "Ann", Email = "ann@old.example" };
            uow.CommitChanges();
            // Only a user name is set, with no Oid, and the audit entries record that name.
            SecuritySystem.SetUser(null, "auditor");

            UnitOfWork edit = new UnitOfWork(Open());
            edit.GetObjectByKey<Employee>(employee.Oid).Email = "ann@new.example";
            edit.CommitChanges();

            // The history holds an Email entry with the old and new values and the auditor's name,
            // and its first entry records creation.
            IList<AuditDataItemPersistent> history = new Session(Open()).GetObjectByKey<Employee>(employee.Oid).ChangeHistory;
            AuditDataItemPersistent change = history.Single(h => h.PropertyName == "Email");
            Assert.Equal("ann@old.example", change.OldValue);
            Assert.Equal("ann@new.example", change.NewValue);
            Assert.Equal("auditor", change.UserName);
            Assert.Equal("ObjectCreated", history.First().OperationType);
        }

        [Fact]
        public void AfterConstructionRunsForNewObjectsOnly() {
            UnitOfWork uow = new UnitOfWork(Open());
            AppraisalAttachment attachment = new AppraisalAttachment(uow);
            // AfterConstruction sets Memo on a new object. The value saved later is Other, and
            // reloading it must keep Other, which shows AfterConstruction does not run again on
            // load.
            Assert.Equal(DocumentType.Memo, attachment.DocumentType);
            attachment.DocumentType = DocumentType.Other;
            Assert.True(uow.IsNewObject(attachment));
            uow.CommitChanges();
            Assert.False(uow.IsNewObject(attachment));
            Assert.Equal(DocumentType.Other, new Session(Open()).GetObjectByKey<AppraisalAttachment>(attachment.Oid).DocumentType);
        }

        [Theory]
        [InlineData("Name == 'Official and Administrators'", true)]
        [InlineData("Name = 'Official'", false)]
        [InlineData("Name != 'x' and Not (Name < 'A')", true)]
        [InlineData("1=0", false)]
        [InlineData("Name == 'x' || Name <> 'y'", true)]
        public void CriteriaTextEvaluatesAgainstObjects(string text, bool expected) {
            // Each text is parsed and fitted against a category with that name, then fitted again
            // after a round trip through ToString. Both == and =, and || and <>, are accepted.
            // "Name = 'Official'" fails because equality needs the whole name, and "1=0" fits
            // nothing.
            JobCategory category = new JobCategory(new Session(Open())) { Name = "Official and Administrators" };
            CriteriaOperator criteria = CriteriaOperator.Parse(text);
            Assert.Equal(expected, criteria.Fit(category));
            Assert.Equal(expected, CriteriaOperator.Parse(criteria.ToString()).Fit(category));
        }

        [Fact]
        public void CriteriaWithParametersAndPathsMatchReferences() {
            Session s = new Session(Open());
            RegionObject north = new RegionObject(s) { Region = "North" };
            SubRegionObject sub = new SubRegionObject(s) { RegionId = north };
            Employee employee = new Employee(s) { FirstName = "Mary", LastName = "Tellitson", RegionId = sub };
            // A ? placeholder takes the object passed with it. "RegionId.RegionId" walks from the
            // employee to its sub-region and then to the region, so a different region instance
            // does not match.
            Assert.True(CriteriaOperator.Parse("RegionId = ?", north).Fit(sub));
            Assert.True(CriteriaOperator.Parse("RegionId.RegionId = ?", north).Fit(employee));
            Assert.False(CriteriaOperator.Parse("RegionId.RegionId = ?", new RegionObject(s)).Fit(employee));
            Assert.True(CriteriaOperator.Parse("FirstName == 'Mary' && LastName == 'Tellitson'").Fit(employee));
            Assert.True(new BinaryOperator("FirstName", "Mary").Fit(employee));
            // A BinaryOperator prints its property in brackets, "[FirstName] = 'Mary'".
            Assert.Equal("[FirstName] = 'Mary'", new BinaryOperator("FirstName", "Mary").ToString());
            // The path criteria over the region name finds the same employee instance in this
            // session.
            Assert.Same(employee, s.FindObject<Employee>(CriteriaOperator.Parse("RegionId.RegionId.Region = 'North'")));
        }

        [Theory]
        [InlineData("Name == 'open")]
        [InlineData("Name ==")]
        [InlineData("(Name = 'a'")]
        [InlineData("Name = 'a' Name")]
        [InlineData("Name = ?")]
        [InlineData("Items[].Avg()")]
        public void MalformedCriteriaThrows(string text) {
            // Each text must throw FormatException: an unterminated string, a missing operand, an
            // unclosed parenthesis, a trailing token, a ? with no parameter value, and an Avg
            // aggregate with no operand.
            Assert.Throws<FormatException>(() => CriteriaOperator.Parse(text));
        }
    }
}
