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


    /// <summary>
    /// Exported through MEF as a Command so the kernel can discover it; only service engineers,
    /// administrators and developers may run it.
    /// </summary>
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
            // The command runs only when the manager service is excluded, so the repository is not
            // being changed by that service during the repair.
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
            // The global namespace is repaired first and gets only the local folder cleanup; the
            // connection point and usage container fixes run only per system.
            FixGlobal();
            var systems = PeSystem.All.Select(system => system.Namespace);
            foreach (var system in systems)
            {
                // Each system gets its own execution context scope, so DataProvider.All inside the
                // requests sees only that system's entities.
                var scope = SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(system,SvcExecutionContext.Current.Info);
                // Folders are cleaned before connection points and usage containers, in the same
                // order for every system.
                scope.ExecuteRequest(DeleteCorruptedLocalFolder.DeleteCorruptLocalFolder);
                scope.ExecuteRequest(DeleteCorruptedLogicalConnectionPointEntity.DeleteCorruptLogicalConnectionPoint);
                scope.ExecuteRequest(DeleteUsageContainerCorruptEntity.DeleteCorruptedUsageContainer);
            }
            // Always reports success; failures inside the requests are not turned into a false
            // result here.
            return true;
        }

        private static void FixGlobal()
        {
             const string namespaceName = "GLOBAL";
            var scope = SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(namespaceName, SvcExecutionContext.Current.Info);

            scope.ExecuteRequest(DeleteCorruptedLocalFolder.DeleteCorruptLocalFolder);
        }

    }
}
