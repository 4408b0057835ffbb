/*
 * Moves stored VjcProject data from 4.0.0 to 4.1.0 by resynchronising each project's pages and
 * relinking its genies to the resulting pages. All work runs inside a fresh execution context
 * scope on the current database. Each project is handled on its own: a failure is logged and the
 * loop moves on, and pooled resources are released after every project. Results go only to the
 * log.
 */
namespace JaldeMex.ProcessExpert.Vjc.Project {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Diagnostics.CodeAnalysis;
    using FoundationUtils.Extensibility;
    using FoundationServices;
    using FoundationEssentials.Services;
    

    /// <summary>
    /// Class to Migrate the 4.0 project to 4.1.
    /// </summary>
    public class Migration40To41 : IMigrationData {
        /// <summary>
        /// Determines if upgrade is possible.
        /// </summary>
        /// <param name="fromVersion">from version being migrated</param>
        /// <param name="toVersion">to version being migrated</param>
        /// <returns>returns true if an upgrade is possible</returns> 
        public bool CanMigrate(Version fromVersion, Version toVersion) {
            if (fromVersion.Major == 4 && fromVersion.Minor == 0 && fromVersion.Build == 0
                && toVersion.Major == 4 && toVersion.Minor == 1 && toVersion.Build == 0) 
                return true;

            return false;
        }

        /// <summary>
        /// Called to migrate the data.
        /// </summary>
        /// <returns>summaries produced as a result of migration</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We want to catch all exceptions")]
        public List<MigrationSummary> MigrateData() {
            
            // The new scope is built from the current database and context info, and the lambda
            // reads projects and the logger from the context active inside that request.
            ISvcExecutionContextScope svcExecutionContextScope = SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(SvcExecutionContext.Current.DataProvider.Database, SvcExecutionContext.Current.Info);
            svcExecutionContextScope.ExecuteRequest(() => {
                IEnumerable<VjcProject> vjcProjects = SvcExecutionContext.Current.DataProvider.All<VjcProject>();
                NLog.Logger log = SvcExecutionContext.Current.ServiceHub.Logger;
                foreach (VjcProject proj in vjcProjects) {
                    try {
                        log.Info(CultureInfo.InvariantCulture, "Update Project of {0} Started", proj.Identifier);
                        // Identifiers are captured before and after SyncPages so the set
                        // differences can be logged; for old [A, B] and new [B, C], A is reported
                        // removed and C added.
                        List<string> oldPageNames = proj.Pages.Select(p => p.Identifier).ToList();
                        proj.SyncPages();
                        List<string> newPageNames = proj.Pages.Select(p => p.Identifier).ToList();
                        LogPagesChange(log, "Pages removed: [{0}]", oldPageNames.Except(newPageNames));
                        LogPagesChange(log, "Pages added:   [{0}]", newPageNames.Except(oldPageNames));

                        // Genies are relinked against the page identifiers as they stand after
                        // synchronisation.
                        List<string> pageNames = proj.Pages.Select(p => p.Identifier).ToList();
                        (new KernelCommands.RelinkGenies()).RelinkProjectGenies(proj, pageNames);
                        log.Info(CultureInfo.InvariantCulture, "Project {0} Pages Updated", proj.Identifier);
                    }
                    catch (Exception exc) {
                        // Catching every exception keeps one bad project from stopping the rest;
                        // the message and stack trace go only to the log.
                        log.Error(CultureInfo.InvariantCulture, "Problem updating project '{0}': {1}\n{2}", proj.Identifier, exc.Message, exc.StackTrace);
                    }
                    finally {
                        // Runs after every project, whether it succeeded or failed, so resources
                        // held for one project are not carried into the next.
                        PlatformServiceHub.Instance.ResourceManager.ReleaseAll();
                    }
                }

            });

            // The returned list is always empty.
            List<MigrationSummary> summary = new List<MigrationSummary>();

            return summary;
        }


        private static void LogPagesChange(NLog.Logger logger, string format, IEnumerable<string> pages) {
            // An empty sequence joins to an empty string, so nothing is logged when no pages
            // changed in that direction.
            string names = String.Join(", ", pages);
            if (!String.IsNullOrEmpty(names)) {
                logger.Info(CultureInfo.InvariantCulture, format, names);
            }
        }



    }

}
