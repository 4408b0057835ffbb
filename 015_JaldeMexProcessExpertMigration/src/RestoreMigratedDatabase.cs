/*
 * A kernel command, exported for composition and open to three terminal roles, that repairs and
 * then migrates each database. The GLOBAL namespace goes first, followed by every PeSystem
 * namespace. Each gets its own execution-context scope, in which cleanup routines run as separate
 * requests and MigrateData then brings the stored version up to the assembly's.
 */
namespace JaldeMex.ProcessExpert.Migration
{
    using FoundationEssentials.KernelCommands;
    using System.ComponentModel.Composition;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using FoundationEssentials.Data;
    using FoundationEssentials.Exceptions;
    using FoundationEssentials.Services;
    using Repository;
    using BaseLib.Reflection;
    using Data;
    using FoundationServices.Common.ReferenceTracking;
    using Repository.Management;
    using Systems;
    using Topology;
    using Executable;
    using JaldeMex.ProcessExpert.Migration.InvalidConstraintFix;
    using System;
    using System.Reflection;
    using FoundationEssentials.Messaging;
    using FoundationUtils.Extensibility;


    [Export(typeof(Command))]
    [KernelCommandPermission(Allow = FoundationEssentials.KernelCommands.TerminalUserRoles.ServiceEngineer | FoundationEssentials.KernelCommands.TerminalUserRoles.Administrator | FoundationEssentials.KernelCommands.TerminalUserRoles.Developer)]
    public class RestoreMigratedDatabase : Command
    {
        /// <inheritdoc/>
        public override string GroupName
        {
            get { return "Migration"; }
        }

        /// <inheritdoc/>
        public override Prerequisite Condition
        {
            get { return Prerequisite.ManagerServiceExcluded; }
        }

        /// <inheritdoc/>
        public override HelpInfo Help()
        {
            return new HelpInfo("Updates all the repository content by conveting all the zef files to their respective stu files");
        }

        /// <inheritdoc/>
        public override bool Execute(string[] args)
        {
            SvcExecutionContext.Current.ServiceHub.Logger.Info("Fixing invalid constraint");
            // GLOBAL gets only the local-folder cleanup before migration; the connection-point and
            // usage-container cleanups run only for system namespaces.
            FixGlobal();
            var systems = PeSystem.All.Select(system => system.Namespace);
            foreach (var system in systems)
            {
                // Each system namespace gets a fresh scope that carries the current context's
                // Info.
                var scope = SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(system,SvcExecutionContext.Current.Info);
                // The order is fixed: folders, then connection points, then usage containers, and
                // migration only after all three.
                scope.ExecuteRequest(DeleteCorruptedLocalFolder.DeleteCorruptLocalFolder);
                scope.ExecuteRequest(DeleteCorruptedLogicalConnectionPointEntity.DeleteCorruptLogicalConnectionPoint);
                scope.ExecuteRequest(DeleteUsageContainerCorruptEntity.DeleteCorruptedUsageContainer);
                MigrateData(scope);
            }
            // The command returns true even when a migration fails, because MigrateData logs
            // failures instead of throwing them.
            return true;
        }

        private static void FixGlobal()
        {
             const string namespaceName = "GLOBAL";
            var scope = SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(namespaceName, SvcExecutionContext.Current.Info);

            scope.ExecuteRequest(DeleteCorruptedLocalFolder.DeleteCorruptLocalFolder);
            MigrateData(scope);
        }

        /// <summary>
        /// Runs on the scope's database the domain's migrations (the IMigrationData exports of the server's parts)
        /// that migrate it from the version its pre-migration recorded to the product's, each in a request of its
        /// own: the post-migrations last, each by its order. The database then records the product's version,
        /// unless a migration failed: it is logged, and the database is migrated again once repaired.
        /// </summary>
        private static void MigrateData(ISvcExecutionContextScope scope)
        {
            Version from = null, to = PesVersion.AssemblyVersion();
            // When "^Version" is missing or unparsable, TryParse leaves from as null.
            scope.ExecuteRequest(() => Version.TryParse(((Context)SvcExecutionContext.Current.DataProvider).Evaluate<string>("^Version"), out from));
            // For example, a stored version of 2.1 against an assembly version of 2.3 proceeds. A
            // stored 2.3, or no version at all, returns before any notification is published.
            if (from == null || from >= to)
                return;
            var hub = SvcExecutionContext.Current.ServiceHub;
            var migrated = true;
            hub.MessageBus.Publish<object, MigrationStatusNotification>(null, new MigrationStatusNotification(true));
            // Only migrations whose CanMigrate accepts this from/to pair run. Sorting on the bool
            // puts false before true, and Order then sorts ascending within each group.
            foreach (var migration in Kernel.Handler.Container.GetExportedValues<IMigrationData>().Where(m => m.CanMigrate(from, to))
                .OrderBy(m => m.GetType().GetCustomAttribute<MigrateAttribute>().IsPostMigrate).ThenBy(m => m.GetType().GetCustomAttribute<MigrateAttribute>().Order))
            {
                try
                {
                    // Every summary a migration returns is logged at Info level.
                    scope.ExecuteRequest(() => migration.MigrateData().ForEach(summary => hub.Logger.Info(summary.Message)));
                }
                catch (Exception ex)
                {
                    // A failure does not stop the remaining migrations; it only blocks the version
                    // update.
                    migrated = false;
                    hub.Logger.Error(ex, "{0} failed", migration.GetType().FullName);
                }
            }

            // Because the old version stays in place after a failure, the next run selects the
            // same migrations again, including those that already succeeded.
            if (migrated)
                scope.ExecuteRequest(() => ((Context)SvcExecutionContext.Current.DataProvider).SetVersion(to, SvcExecutionContext.Current.DataProvider.Database));
            // The closing status notification is published even when some migrations failed.
            hub.MessageBus.Publish<object, MigrationStatusNotification>(null, new MigrationStatusNotification(false));
        }

    }
}
