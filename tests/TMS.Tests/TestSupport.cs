/*
 * Shared helpers for the test classes: unique temporary paths, and a headless XAF application that
 * loads the program's modules onto a SQLite file and records popup windows instead of showing
 * them. HeadlessFixture builds one such application per test class and deletes its database file
 * when the class is done.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DevExpress.ExpressApp;
using TMS.Module;
using TMS.Module.Competency;
using TMS.Module.EmployeeProfile;
using TMS.Module.Semantic;

namespace TMS.Tests {
    internal static class TempFiles {
        // A new path in the temporary folder: the prefix, a fresh GUID, then the extension.
        internal static string NewPath(string prefix, string extension) {
            // Format "N" writes the GUID as 32 hex digits without dashes; SemanticFixture passes
            // an empty extension to get a folder name.
            return Path.Combine(Path.GetTempPath(), prefix + Guid.NewGuid().ToString("N") + extension);
        }
    }

    internal class HeadlessApplication : XafApplication {
        internal readonly List<Window> Popups = new List<Window>();
        internal HeadlessApplication(string databaseFile) {
            ConnectionString = "Data Source=" + databaseFile;
            ModelDifferencesFile = null;
            Modules.Add(new DevExpress.ExpressApp.Win.SystemModule.SystemWindowsFormsModule());
            Modules.Add(new TMSModule());
            Modules.Add(new CompetencyModule());
            Modules.Add(new EmployeeProfileModule());
            Modules.Add(new TMS.Module.Performance.PerformanceModule());
            Modules.Add(new TMS.Module.Recruitment.RecruitmentModule());
            Modules.Add(new SemanticModule());
            Modules.Add(new TMS.Module.Succession.SuccessionModule());
            Modules.Add(new TMS.Module.Win.TMSWindowsFormsModule());
        }
        /// <summary>
        /// Each popup is added to Popups rather than displayed, so a test can inspect it without
        /// any visible form or modal loop.
        /// </summary>
        protected internal override void ShowPopupWindow(Window popup) {
            Popups.Add(popup);
        }
        /// <summary>
        /// A list view under the type's list view ID, over its own new object space.
        /// </summary>
        internal ListView ListViewOf(Type type) {
            return CreateListView(FindListViewId(type), new CollectionSource(CreateObjectSpace(), type), true);
        }
    }

    // A set-up HeadlessApplication on its own temporary database, one per test class that uses it.
    public class HeadlessFixture : IDisposable {
        internal readonly string DatabaseFile = TempFiles.NewPath("tms-app-", ".db");
        internal readonly HeadlessApplication App;
        public HeadlessFixture() {
            App = new HeadlessApplication(DatabaseFile);
            App.Setup();
        }
        public void Dispose() {
            File.Delete(DatabaseFile);
        }
    }
}
