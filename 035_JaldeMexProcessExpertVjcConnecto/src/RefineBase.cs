/*
 * Opens a project for refining inside the running Citect session. Execute, sealed here, restarts
 * the IDE and graphics processes when either is missing in the current session. It then lets the
 * subclass place windows, restores the project through InitializeProjects, and hands the linked
 * project to the subclass. Subclasses supply only ConfigureWindowsPosition and ProcessProject,
 * which run in that order. The first runs outside the try block, so its exceptions do not reach
 * AfterException.
 */
namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.GuestAgent;
    using JaldeMex.ProcessExpert.GuestAgent.WindowManagement;
    using JaldeMex.ProcessExpert.Repository.VmCommands;
    using JaldeMex.ProcessExpert.VmEssentials.Commands;
    using JaldeMex.ProcessExpert.Vjc.Connector.Utilities;
    using JaldeMex.ProcessExpert.Vjc.Tools;

    [DataContract(Namespace = Constants.ServiceNamespace)]
    public abstract class RefineBase : AccessContent
    {
        /// <summary>
        /// Gets or sets the files of the content the command leaves out.
        /// </summary>
        [DataMember]
        public FileFilter ExcludedFiles { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Data contract member")]
        [DataMember]
        public IList<IncludeInfo> Includes { get; set; }

        [DataMember]
        public bool IsProjectCtz { get; set; }

        [SuppressMessage("Microsoft.Usage", "CA2201:Do not raise reserved exception types", Justification = "OK, throwing exception when parameter value is incorrect canonical type")]
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected sealed override ToolCommandResultBase Execute()
        {
            var timer = new StopwatchLogger("REFINE-OPEN>");
            var result = true;

            // When the connector reports no instance, nothing is opened and the result reports
            // failure, but the cache behavior below is still set.
            if (((ToolConnector)this.Connector).InstanceAvailable)
            {
                // Checking if Citect is ALREADY started in this session.
                var sessionId = Process.GetCurrentProcess().SessionId;
                // Matching on the session id keeps same-named processes belonging to other
                // logged-on sessions from counting as already started.
                var citectParentControlProcess = Process.GetProcessesByName("CitectIDE").FirstOrDefault(p => p.SessionId == sessionId);
                var citectGraphicsProcess = Process.GetProcessesByName("CtDraw32").FirstOrDefault(p => p.SessionId == sessionId);

                // If one of these 2 process are not defined, we need to initialize Citect a new one whole structure. (like reinit)
                if(citectParentControlProcess == null || citectGraphicsProcess == null)
                {
                    // A full reset and re-parenting happens when either process is missing, even
                    // if the other one is still running.
                    VjcSession.Installed.Reset(true);
                    ((ToolConnector)this.Connector).SetCitectWindowParents();
                }

                ConfigureWindowsPosition();

                try
                {
                    VjcSession.Installed.Configuration.Reset = true;

                    var vjcProject = InitializeProjects();
                    // Includes must be non-null here, because its names are enumerated for the log
                    // message.
                    timer.Elapsed("Restored {0}, {1}", this.ProjectName, string.Join(", ", this.Includes.Select(i => i.Name)));

                    ProcessProject(vjcProject, timer);
                }
                catch (System.Exception ex)
                {
                    this.AfterException();
                    throw new System.Exception(ex.Message);
                }

            }
            else
            {
                result = false;
            }
            // Reached only on a normal return; an exception thrown above leaves Behavior
            // unchanged.
            this.Behavior = RepositoryCache.Behavior.RemoveAndRevert;
            timer.Total("End of VM command");
            return new AccessContentResult { HasSucceeded = result };
        }

        /// <summary>
        /// Prepares the working directory and links it into the session. For a packed project,
        /// LocalPath/project.ctz is extracted into LocalPath/ProjectName, which becomes the
        /// directory; otherwise LocalPath is used as is. For example, LocalPath C:\w with
        /// ProjectName P gives C:\w\P.
        /// </summary>
        private VjcProject InitializeProjects()
        {
            var tempDirectory = this.LocalPath;
            if (this.IsProjectCtz)
            {
                tempDirectory = Path.Combine(this.LocalPath, this.ProjectName);
                var tempProject = new VjcProject(this.ProjectName, tempDirectory);
                tempProject.CreateExtracted(Path.Combine(this.LocalPath, @"project.ctz"));
            }

            // The master database is backed up before the includes are extracted and the content
            // is linked.
            VjcSession.Installed.BackupMasterdbf();

            // Only the tag start digit is taken from the project's own Citect.ini; incremental
            // compile is switched on in every case.
            var configurationPath = Path.Combine(tempDirectory, @"Citect.ini");
            var tempConfiguration = new VjcConfiguration(configurationPath);
            VjcSession.Installed.Configuration.TagStartDigit = tempConfiguration.TagStartDigit;
            VjcSession.Installed.Configuration.IncrementalCompile = true;

            // Window messages stay disabled only for the extraction, and disposing the scope ends
            // that before the content is linked.
            using (VjcSession.Installed.DisableWindowMessages())
            {
                ProjectContent.ExtractLocally(this.Connector, this.Includes);
            }

            var localProject = VjcSession.Installed.LinkContent(tempDirectory, this.ProjectName);
            return localProject;
        }


        /// <summary>
        /// Receives the linked project once it is restored, along with the timer started by
        /// Execute.
        /// </summary>
        protected abstract void ProcessProject(VjcProject vjcProject, StopwatchLogger timer);
        protected abstract void ConfigureWindowsPosition();
    }
}
