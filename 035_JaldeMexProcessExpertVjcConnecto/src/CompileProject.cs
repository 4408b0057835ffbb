using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Repository.VmCommands;
using JaldeMex.ProcessExpert.RepositoryCache;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.VmEssentials.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Build command to the Vm
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class CompileProject : AccessContent
    {
        /// <summary>
        /// Gets or sets the files of the content the command leaves out.
        /// </summary>
        [DataMember]
        public FileFilter ExcludedFiles { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to use incremental build
        /// </summary>
        [DataMember]
        public bool IsIncrementalBuild { get; set; }

        /// <summary>
        /// Gets or sets ProjectName to build.
        /// </summary>
        [DataMember]
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets or sets the Modified table information.
        /// </summary>
        [DataMember]
        public IEnumerable<ModifiedDbfContentInformation> ModifiedTables { get; set; }

        /// <summary>
        /// Gets or sets the Project description.
        /// </summary>
        [DataMember]
        public string ProjectDescription { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Project has been deployed or not.
        /// </summary>
        [DataMember]
        public bool IsProjectDeployed { get; set; }

        /// <summary>
        /// Gets the set of Includes for the Vjc Project
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Data contract member")]
        public IList<IncludeInfo> Includes { get; set; }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <returns>Standard tool result. True if succeeded</returns>
        protected override ToolCommandResultBase Execute()
        {
            // Times each stage under the "BUILD-VM>" prefix so the log shows where a build spends
            // its time.
            var stopwatch = new StopwatchLogger("BUILD-VM>");
            var result = new CompileProjectResult();
            // The running session is shut down first so the compile works on freshly linked
            // content, not on what an earlier session left open.
            VjcSession.Installed.ShutdownSession();
            var connector = (ToolConnector) Connector;
            // The restart handler is detached while this command restarts the tool itself, so that
            // restart is not handled as an unexpected one.
            VjcSession.Installed.VjcRestarted -= connector.OnVjcRestarted;
            // ProjectState.Creatable lets the project object be built over a folder that may not
            // yet hold a project.
            var project = new VjcProject(LocalPath, ProjectState.Creatable);
            project.SetProjectData(new ProjectInfo(ProjectName, ProjectDescription));
            try
            {
                // Table changes are applied only for an incremental build with at least one
                // modified table; a full build, or an empty or null list, skips this step.
                if (IsIncrementalBuild && ModifiedTables != null && ModifiedTables.Any())
                {
                    this.UpdateContent(project);
                }

                // Includes must not be null here: it is passed on and also enumerated by the
                // Select in the log line below.
                ProjectContent.ExtractToUser(Connector, Includes);
                var vjcProject = VjcSession.Installed.LinkContentToUser(LocalPath, ProjectName, IsProjectDeployed);
                stopwatch.Elapsed("Restored {0}, {1}", ProjectName, string.Join(", ", Includes.Select(i => i.Name)));
                // Tag and address settings come from the Citect.ini in the project folder and are
                // copied onto the session before compiling.
                var xmlPath = Path.Combine(LocalPath, "Citect.ini");
                var citectIni = new VjcConfiguration(xmlPath);
                VjcSession.Installed.Configuration.TagStartDigit = citectIni.TagStartDigit;
                VjcSession.Installed.Configuration.CheckAddressBoundary = citectIni.CheckAddressBoundary;
                // Reset and IncrementalCompile are always set as opposites: a full build resets,
                // an incremental one does not.
                VjcSession.Installed.Configuration.Reset = !IsIncrementalBuild;
                VjcSession.Installed.Configuration.IncrementalCompile = IsIncrementalBuild;
                var compileResult =
                    VjcSession.Installed.CompileProject(vjcProject);
                stopwatch.Elapsed("Vjc tool compile with 'IncrementalBuild={0}'",
                    IsIncrementalBuild.ToString(CultureInfo.InvariantCulture));
                result.CompilerRecords = compileResult;
                // Only records of Error severity fail the build; warnings still count as success,
                // and so does an empty record list.
                if (compileResult.All(r => r.SeverityType != SeverityType.Error))
                {
                    // New files are synchronized into the content only after a build without
                    // errors, so a failed build adds nothing.
                    var count = ProjectContent.SynchronizeFiles(this, true);
                    stopwatch.Elapsed("{0} new files added to content.", count);
                    result.HasSucceeded = true;
                }

                // Re-registration happens here when no exception was thrown; after a failure the
                // catch below re-registers the handler.
                connector.RegisterOnVjcRestart(connector.OnVjcRestarted);
            }
            catch (Exception ex)
            {
                // Message, stack trace and inner message are logged here because the exception
                // thrown below carries none of them.
                stopwatch.Elapsed("Compile Project error : {0}", ex.Message);
                stopwatch.Elapsed("Compile Project error : {0}", ex.StackTrace);
                stopwatch.Elapsed("Compile Project error : {0}", ex.InnerException?.Message);
                result.HasSucceeded = false;
                connector.RegisterOnVjcRestart(connector.OnVjcRestarted);
                throw new Exception("Unable to perform the action in the Participant. Please contact JaldeMex support.");
            }

            stopwatch.Total("End of VM command");
            // Both counters are ignored for this command.
            this.Behavior = Behavior.IgnoreDatabaseCounter | Behavior.IgnoreContentCounter;
            return result;
        }

        /// <summary>
        /// Turns each modified table into an UpdateTable and applies them all to the project in one
        /// call.
        /// </summary>
        private void UpdateContent(VjcProject project)
        {
            var updateTables = new List<UpdateTable>();
            foreach (var table in this.ModifiedTables)
            {
                // The table key is cast to DbfKeyCollection; a key of any other type throws
                // InvalidCastException.
                var ut = new UpdateTable(table.TableName)
                {
                    TableKey = (Tools.Dbf.DbfKeyCollection)table.TableKey
                };
                foreach (var recordsForDeletion in table.DeleteRecords)
                {
                    // Each record to delete is cast the same way as the table key.
                    ut.DeleteRecords.Add((Tools.Dbf.DbfKeyCollection)recordsForDeletion);
                }

                foreach (var records in table.UpdateRecords)
                {
                    ut.UpdateRecords.Add(records);
                }

                updateTables.Add(ut);
            }

            // All tables are applied together, after every one of them has been converted.
            project.UpdateProject(updateTables);
        }
    }
}
