/*
 * Moves VjcProject data from 4.0.0 or 4.0.1 to 4.1.0 in two phases. Inside an execution context
 * scope, each project has the project.ctz files of its local includes sanitized, its page keys
 * collected and incremental build disabled. After the scope ends, every collected page is
 * refreshed through a temporary client session, one child frame session per page, and the gathered
 * messages are written to the log. Errors are caught per include or per page so the rest still
 * run, and MigrateData returns an empty summary list.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Diagnostics.CodeAnalysis;
    using FoundationEssentials.Services;
    using FoundationUtils.Extensibility;
    using FoundationEssentials;
    using ProcessExpert.Repository;
    using Vjc.Project.Helpers;


    /// <summary>
    /// Class to Migrate the 4.0.X project to 4.1.
    /// </summary>
    public class Migration40XTo41 : IMigrationData {
        /// <summary>
        /// Determines if upgrade is possible.
        /// </summary>
        /// <param name="fromVersion">from version being migrated</param>
        /// <param name="toVersion">to version being migrated</param>
        /// <returns>returns true if an upgrade is possible</returns> 
        public bool CanMigrate(Version fromVersion, Version toVersion) {
            // Two exact source versions are accepted, 4.0.0 and 4.0.1, both only towards 4.1.0;
            // revisions are not compared.
            if (fromVersion.Major == 4 && fromVersion.Minor == 0 && fromVersion.Build == 0
                && toVersion.Major == 4 && toVersion.Minor == 1 && toVersion.Build == 0) 
                return true;
            if (fromVersion.Major == 4 && fromVersion.Minor == 0 && fromVersion.Build == 1
                && toVersion.Major == 4 && toVersion.Minor == 1 && toVersion.Build == 0)
                return true;

            return false;
        }

        /// <summary>
        /// Called to migrate the data.
        /// </summary>
        /// <returns>summaries produced as a result of migration</returns>
        public List<MigrationSummary> MigrateData() {
            // Page keys are kept as plain long values so they can be used after the scope that
            // read the projects has finished.
            List<long> pages = new List<long>();
            
            ISvcExecutionContextScope svcExecutionContextScope = SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(SvcExecutionContext.Current.DataProvider.Database, SvcExecutionContext.Current.Info);
            svcExecutionContextScope.ExecuteRequest(() => {
                IEnumerable<VjcProject> vjcProjects = SvcExecutionContext.Current.DataProvider.All<VjcProject>();
                foreach (VjcProject proj in vjcProjects) {
                    SanitizeIncludes(proj);
                    pages.AddRange(proj.Pages.Select(p => p.Key));
                    
                    proj.DisableIncrementalBuild();
                }
            });

            RefreshPages(pages); // must be done OUTSIDE of an ExecRequest context. 


            List<MigrationSummary> summary = new List<MigrationSummary>();

            return summary;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to catch all exceptions")]
        private static void RefreshPages(IEnumerable<long> pageKeys) {
            NLog.Logger log = SvcExecutionContext.Current.ServiceHub.Logger;
            List<string> summary = new List<string>();
            string currentDb = SvcExecutionContext.Current.DataProvider.Database;
            // One session under an internal system identity serves all refreshes; each page gets
            // its own child frame session on the database that was current when RefreshPages
            // started.
            ClientSession session = new ClientSession(Guid.NewGuid(), new SystemInternalUser("System", "PES Server"), false, FoundationEssentials.Services.ClientType.Unspecified, 0);
            try {
                foreach (long pageKey in pageKeys) {
                    try {
                        using (FrameSession frame = session.CreateChildFrameSession(Guid.NewGuid(), currentDb, "Test")) {
                            // RefreshPageFacets appends its own messages to the shared summary
                            // list, which also collects the error entries below.
                            frame.ExecuteRequest(() => KernelCommands.RefreshPage.RefreshPageFacets(pageKey, summary));
                        }
                    }
                    catch (Exception exc) {
                        // A failure on one page is recorded as text holding the whole exception,
                        // and the loop continues with the next key.
                        summary.Add("Error: " + exc);
                    }
                }
            }
            finally {
                // The session is terminated even when the loop throws, and before the collected
                // messages are logged.
                session.Terminate(false);
            }
            // Every collected line, error entries included, is logged at info level.
            summary.ForEach(s => log.Info(CultureInfo.InvariantCulture, s));
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to catch all exceptions")]
        private static void SanitizeIncludes(VjcProject vjcProject) {
            foreach (LocalContent include in vjcProject.LocalIncludes) {
                try {
                    // Only includes that contain a project.ctz file are touched; the others are
                    // passed over.
                    System.IO.FileInfo ctzFile = include.GetFile("project.ctz");
                    if (ctzFile != null) {
                        Tools.VjcProject vjcProjectFromFile = new Tools.VjcProject(ctzFile.FullName, Tools.ProjectState.ReadWrite);
                        // The file is sanitized at the project's location and then added back to
                        // the include under the same name.
                        Tools.VjcProject.SanitizeCtz(vjcProjectFromFile.Location);
                        include.AddFile(ctzFile.Name, ctzFile.FullName);
                    }
                }
                catch (Exception) {
                    // Failures are logged only for includes with an identifier; otherwise the
                    // exception is dropped without a trace. Either way the next include is still
                    // processed.
                    if (include.Identifier != null) {
                        SvcExecutionContext.Current.ServiceHub.Logger.Error(CultureInfo.InvariantCulture, "Sanitization of *.ctz for {0} content Failed", include.Identifier);
                    }
                }
            }
        }

    }

}
