using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Automation;
using ManagedWinapi.Windows;
using ManagedWinapiExt;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Vjc.Tools.Utilities;
using GraphicsBuilder;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    /// <summary>
    /// Represents a session over which Citect projects can be compiled and managed.
    /// </summary>
    public class VjcSession
    {
        /// <summary>
        /// Restore modes sent as the wParam of the restore broadcast in LinkProject. This one is
        /// used when a project of the same name was already linked at another location.
        /// </summary>
        private const int RstModeNormalExisting = 0;
        /// <summary>
        /// Used when no project of this name was linked in this session.
        /// </summary>
        private const int RstModeNormalNewproj = 1;
        /// <summary>
        /// RegisterWindowMessage returns the same message ID to every process that registers the
        /// same string. This lets other windows on the desktop recognise the broadcast.
        /// </summary>
        static readonly int WmCitectRestored = WinApiExtension.RegisterWindowMessage("WM_CIRESTORED");
        /// <summary>
        /// Each is created on first access of BuiltIn or Installed and then reused for the life of
        /// the process.
        /// </summary>
        static VjcSession builtIn = null, installed = null;

        /// <summary>
        /// The projects this session has linked. LinkProject adds to it, and Reset clears it and
        /// refills it from the reset master dbf.
        /// </summary>
        readonly List<VjcProject> projects = new List<VjcProject>();
        /// <summary>
        /// Created only for Installation sessions, so SystemProjectVersion can only be read on
        /// those.
        /// </summary>
        readonly Lazy<string> systemProjectVersion;

        /// <summary>
        /// True until the first GetExternalProjects call, which skips reloading the active project
        /// information.
        /// </summary>
        bool newInstance = true;
        /// <summary>
        /// Set by GetActiveProject and consumed by Reset(relaunch), so run information is reapplied
        /// once after the COM session is recreated.
        /// </summary>
        bool activeProjectQueryInProgress;
        /// <summary>
        /// When false, LinkProject writes the dbf but neither broadcasts the restore message nor
        /// selects the project in CtEdit.
        /// </summary>
        bool uiMode;
        /// <summary>
        /// Notification to subscribers that the Vjc object has been restarted.  This is triggered only upon unexpected crashes
        /// of the COM object.
        /// </summary>
        public event EventHandler VjcRestarted;

        /// <summary>
        /// DbfEditor is always created. Compiler, SetupEditor, the version loader and the exit
        /// handler exist only in Installation mode and stay null otherwise.
        /// </summary>
        VjcSession(VjcConfiguration config)
        {
            Configuration = config;

            this.DbfEditor = new ProjectDbfEditor(config);
            if (config.ConfigFileMode == DeployType.Installation)
            {
                this.Compiler = new ProjectCompiler(config);
                this.SetupEditor = new ComputerSetupEditor(config);
                systemProjectVersion = new Lazy<string>(LoadVersion);

                // The static event keeps this session referenced until
                // UnSubscribeGraphicsAutomationExited is called.
                GraphicsAutomation.GraphicsAutomationExited += OnGraphicsAutomationExited;
            }
        }

        /// <summary>
        /// Gets handle for page window  of CtEdit when CtEdit is in Opened state
        /// </summary>
        /// <returns>Page handle</returns>
        public Int32 GetPageActiveWindowHandle()
        {
            IGraphicsBuilder2 gb = this.Gba;
            // Every COM call in this class is bracketed the same way: a timestamp is taken just
            // before the call and logged with the interface signature.
            long stopwatch = Stopwatch.GetTimestamp();
            Int32 res = gb.PageActiveWindowHandle();
            StopwatchLogger.LogTime(stopwatch, "Call:System.Int32 GraphicsBuilder.IGraphicsBuilder2::PageActiveWindowHandle()");
            return res;
        }

        /// <summary>
        /// Removing and re-adding the handler keeps exactly one subscription if one existed. If the
        /// restart removed it, one is added back.
        /// </summary>
        void OnGraphicsAutomationExited(object sender, EventArgs e)
        {
            this.RestartVjc();
            // ReSharper disable once DelegateSubtraction
            GraphicsAutomation.GraphicsAutomationExited -= this.OnGraphicsAutomationExited;
            // ReSharper disable once DelegateSubtraction
            GraphicsAutomation.GraphicsAutomationExited += this.OnGraphicsAutomationExited;
        }

        /// <summary>
        /// Does nothing unless VjcRestarted has subscribers. Reset runs first, so subscribers see a
        /// relaunched, visible session with uiMode on. Reset throws for non-Installation sessions.
        /// </summary>
        public void RestartVjc()
        {
            // Reset the COM object - since it is no longer valid.
            var ev = this.VjcRestarted;
            if (ev != null)
            {
                // Super-hack: We need to try to reset here to get UiMode se back on.  This temporarily sets the session to invisible.
                this.Reset();
                ev(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Provides access to Vjc project editing using SQL queries to the backing Vjc dbf file.
        /// </summary>
        public ProjectDbfEditor DbfEditor { get; private set; }

        /// <summary>
        /// Provides interface for compiling Vjc projects - and returning compile errors should they occurr.
        /// </summary>
        internal ProjectCompiler Compiler { get; private set; }

        /// <summary>
        /// Provides interface to all Citect functions in Citect's Graphics
        /// Builder.  Every method in the <see cref="IGraphicsBuilder2"/>
        /// interface is can also be called in the <see cref="VjcSession"/>, so
        /// access to this interface *should* *never* *be* *necessary*
        /// (e.g. this is exposed so extream cases can be covered quickly if
        /// needed, otherwise VjcSession wraps all required functions).
        /// This interface also *IS* the COM-interface.  If it has been released
        /// or is unable to communicate  then it is not a "safe" interface as it
        /// may cause the application to  behave unexpectedly.
        /// Citect does not provides a managed DLL interface.
        /// </summary>
        internal IGraphicsBuilder2 Gba { get { return GraphicsAutomation.Gb; } }


        /// <summary>
        /// Access to a shared Vjc session that only knows about the "System" project.  This session has the "display" attrbute set to false.
        /// </summary>
        public static VjcSession BuiltIn
        {
            // Uses the implicit configuration, so no compiler, setup editor or exit handler is set
            // up.
            get { return builtIn ?? (builtIn = new VjcSession(VjcConfiguration.Implicit)); }
        }

        /// <summary>
        /// Access to a shared session for the Vjc 5 COM object.
        /// </summary>
        public static VjcSession Installed
        {
            get { return installed ?? (installed = new VjcSession(VjcConfiguration.Installed)); }
        }

        /// <summary>
        /// Provides access to the registry, ih_key.ctz, and citect.ini configuration files, and their persistence.
        /// </summary>
        public VjcConfiguration Configuration { get; private set; }

        /// <summary>
        /// Projects linked to the currently running Vjc session.
        /// </summary>
        public IReadOnlyCollection<VjcProject> Projects { get { return this.projects.AsReadOnly(); } }

        /// <summary>
        /// Gets the currently running Citect system project version.
        /// </summary>
        public string SystemProjectVersion { get { return this.systemProjectVersion.Value; } }

        /// <summary>
        /// Provides access to the ComputerSetup.xml computer-wide settings that Citect has for things like display assembly plug-ins.
        /// </summary>
        public ComputerSetupEditor SetupEditor { get; internal set; }

        /// <summary>
        /// Compiles the given project and returns any compile errors that may occur.
        /// </summary>
        /// <param name="project">The project to compile.</param>
        /// <returns>The list of discovered compile errors, or an empty list if no errors were encountered.</returns>
        /// <exception cref="InvalidOperationException">Thrown when another project is already being compiled.</exception>
        public IList<CompileErrorRecord> CompileProject(VjcProject project)
        {
            // Compiler is only assigned for Installation sessions.
            return this.Compiler.Compile(project);
        }

        /// <summary>
        /// Frees locks Citect has on files in the Vjc installation folder.  Does so by closing all pages - this could result
        /// in data loss.
        /// This should be called after a Vjc project is refreshed to release the locks.
        /// </summary>
        public void FreeProjectFileLocks()
        {
            Contract.Requires<InvalidOperationException>(this.Configuration.ConfigFileMode == DeployType.Installation);

            // Any compile in progress is cancelled before the pages are closed.
            Tools.ProjectCompiler.Cancel();
            var ctdraw = SystemWindow.AllToplevelWindows.FirstOrDefault(w => w.ClassNameOrEmpty() == "datent");
            // No matching top-level window means nothing is open, so there are no locks to
            // release.
            if (ctdraw == null)
            {
                return;
            }

            var mdiclient = ctdraw.AllChildWindows.FirstOrDefault(child => child.ClassNameOrEmpty().Equals("MDIClient"));
            if (mdiclient != null)
            {
                // close all subwindows
                foreach (var subwindow in mdiclient.AllChildWindows)
                {
                    // SendClose closes each MDI child directly, so unsaved page changes are
                    // discarded.
                    subwindow.SendClose();
                }
            }
        }

        /// <summary>
        /// Relinks the Vjc project linkers so that they point to the project specified.
        /// </summary>
        /// <param name="projectCtzFile">The full path to the VJC project file in ih_key.ctz.</param>
        /// <param name="projectName">The Vjc project name.</param>
        /// <param name="projectLocation">The project's new location.</param>
        /// <returns></returns>
        public VjcProject RestoreProject(string projectCtzFile, string projectName, string projectLocation)
        {
            var result = new VjcProject(projectName, projectLocation);

            // The project is extracted before linking, so the link points at extracted content.
            result.CreateExtracted(projectCtzFile);
            this.LinkProject(result);

            return result;
        }

        /// <summary>
        /// Relinks the Vjc project linkers to point to the project's location.
        /// </summary>
        /// <param name="projectPath"></param>
        /// <param name="projectName"></param>
        /// <param name="isPageSave">Flag indicating that the project is only wrapped and not linked</param>
        /// <returns></returns>
        public VjcProject LinkContent(string projectPath, string projectName, bool isPageSave = false)
        {
            VjcProject result = new VjcProject(projectName, projectPath);
            // With isPageSave set, only a wrapper is returned. The dbf, the project list and
            // CtEdit are left untouched.
            if (!isPageSave)
            {
                this.LinkProject(result);
            }
            return result;
        }

        /// <summary>
        /// Relinks the Vjc project linkers to point to a new folder in User folder pahtname=.
        /// </summary>
        /// <param name="projectPath"></param>
        /// <param name="projectName"></param>
        /// <param name="isProjectDeployed">Flag indicating if a project with the same name is already in upgraded state or not</param>
        /// <returns></returns>
        public VjcProject LinkContentToUser(string projectPath, string projectName, bool isProjectDeployed = false)
        {
            // The destination always comes from the Installed session's user folder, whatever this
            // session's configuration is.
            VjcConfiguration userConfig = VjcSession.Installed.Configuration;
            string destProjectPath = Path.Combine(userConfig.UserFolder, projectName);
            string destProjTempPath = Path.Combine(userConfig.UserFolder, projectName + "_Temp");

            // The name is compared with ==, which is ordinal and case-sensitive, unlike the
            // case-insensitive match in LinkProject.
            bool isProjExtern = ProjectDbfEditor.ExternalProjects.Any(projEntry => projEntry["NAME"] == projectName);

            if (Directory.Exists(destProjectPath))
            {
                // The existing folder is kept as "<name>_Temp" so Reset can move it back after
                // deleting the junction. For example, UserFolder\Plant becomes
                // UserFolder\Plant_Temp. Directory.Move throws IOException if that folder already
                // exists.
                if (isProjectDeployed || isProjExtern)
                {
                    Directory.Move(destProjectPath, destProjTempPath);
                }
                else
                {
                    VjcProject.ForceDelete(destProjectPath);
                }
            }
            // After the move or delete the path is normally gone. The junction is skipped only if
            // the folder is still present.
            if (!Directory.Exists(destProjectPath))
            {
                JunctionPoint.Create(destProjectPath, projectPath, true); //true for overwrite
            }
            // The junction path, not the source path, is linked, so the dbf records the location
            // inside the user folder.
            return this.LinkContent(destProjectPath, projectName, false);
        }

        /// <summary>
        /// Renders a graphics page in the given project, and genie name.
        /// </summary>
        /// <param name="projectName"></param>
        /// <param name="library"></param>
        /// <param name="genie"></param>
        public void OpenGenie(string projectName, string library, string genie, bool hasIncludes)
        {
            long stopwatch;
            // With includes, the genie is opened, left for one second, then closed before the
            // final open, which always runs.
            if (hasIncludes)
            {
                stopwatch = Stopwatch.GetTimestamp();
                this.Gba.PageOpenEx(projectName, library, genie, 1);
                StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageOpenEx(System.String,System.String,System.String,System.Int16)");
                Thread.Sleep(1000);
                stopwatch = Stopwatch.GetTimestamp();
                this.Gba.PageClose();
                StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageClose()");
            }

            stopwatch = Stopwatch.GetTimestamp();
            this.Gba.PageOpenEx(projectName, library, genie, 1);
            StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageOpenEx(System.String,System.String,System.String,System.Int16)");
        }

        /// <summary>
        /// Creates a new graphics page in the given project, and genie name.
        /// </summary>
        /// <param name="projectName"></param>
        /// <param name="libraryName"></param>
        public void CreateGenie(string projectName, string libraryName)
        {
            long stopwatch;
            // Need to do this to approximate the logic in Citect: Make new page, add library name, make new page again.
            if (string.IsNullOrEmpty(libraryName))
            {
                stopwatch = Stopwatch.GetTimestamp();
                this.Gba.PageNewEx(1);
                StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageNewEx(System.Int16)");
                Thread.Sleep(1000);
                stopwatch = Stopwatch.GetTimestamp();
                this.Gba.PageClose();
                StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageClose()");
            }
            else
            {
                stopwatch = Stopwatch.GetTimestamp();
                this.Gba.PageNewLibrary(projectName, libraryName, 1);
                StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageNewLibrary(System.String,System.String,System.Int16)");
            }
            stopwatch = Stopwatch.GetTimestamp();
            this.Gba.PageNewEx(1);
            StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageNewEx(System.Int16)");
        }

        /// <summary>
        /// Makes the linker files in the Citect.ini, master.dbf, and ih_key.ctz point to the new project.
        /// </summary>
        /// <param name="project"></param>
        public void LinkProject(VjcProject project)
        {

            // If we're already linked, we should just return if the projects are the same.
            // If the project's we're linked to are different, we should unlink.

            var onlyLinkedProject = this.Projects.FirstOrDefault(proj => proj.Name.Equals(project.Name, StringComparison.OrdinalIgnoreCase));
            int restoreMode;
            // The name is matched case-insensitively. Same name at the same location returns early
            // without writing the dbf or broadcasting.
            if (onlyLinkedProject != null)
            {
                if (VjcSession.PathsTheSame(onlyLinkedProject.Location, project.Location))
                {
                    return;
                }
                else
                {
                    // The stale entry is dropped so the list holds one entry per name after the
                    // Add below.
                    this.projects.Remove(onlyLinkedProject);
                    restoreMode = RstModeNormalExisting;
                }
            }
            else
            {
                restoreMode = RstModeNormalNewproj;
            }

            // The dbf is written before the broadcast, so windows handling the message see the
            // updated project list.
            this.DbfEditor.LinkProject(project.Name, project.Location);
            // Refresh Project List for this version
            if (this.uiMode)
            {
                WinApiExtension.BroadcastMessage(WmCitectRestored, new IntPtr(restoreMode), null);

                // Now that this version is active, set the project again
                try
                {
                    long stopwatch = Stopwatch.GetTimestamp();
                    this.Gba.ProjectSelect(project.Name);
                    StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::ProjectSelect(System.String)");

                }
                catch (COMException ex)
                {
                    // This seems to happen if CtEdit is busy - usually refreshing views.  Sometimes we'll get a Runtime exception (COMException)
                    // and the selection will fail.

                    int SessionId = Process.GetCurrentProcess().SessionId;
                    // Only processes in the current Windows session count, so instances owned by
                    // other logged-on users are ignored.
                    Process CitectIDEProcess = Process.GetProcessesByName("CitectIDE").FirstOrDefault(p => p.SessionId == SessionId);
                    Process CtDraw32Process = Process.GetProcessesByName("CtDraw32").FirstOrDefault(p => p.SessionId == SessionId);
                    // The COM object is restarted only if either process is gone. If both are
                    // running, the failure is only traced.
                    if (CitectIDEProcess == null || CtDraw32Process == null)
                    {
                        this.RestartVjc();
                    }
                    Trace.WriteLine("Citect: Unable to select project : " + ex.Message);
                }
            }

            // Added even when uiMode is off or the selection failed.
            this.projects.Add(project);
        }

        /// <summary>
        /// Safely shuts down the currently attached Vjc server.
        /// </summary>
        public void ShutdownSession()
        {
            GraphicsAutomation.ShutdownEnvironment();
            // Later LinkProject calls stop broadcasting until Reset(relaunch) or SetUiMode turns
            // this back on.
            this.uiMode = false;
        }

        public void UnSubscribeGraphicsAutomationExited()
        {
            GraphicsAutomation.GraphicsAutomationExited -= this.OnGraphicsAutomationExited;
        }

        public void SetUiMode(bool uimodeValue)
        {
            this.uiMode = uimodeValue;
        }

        public void EnsureVisible()
        {
            Contract.Requires<InvalidOperationException>(this.Configuration.ConfigFileMode == DeployType.Installation);
            long stopwatch = Stopwatch.GetTimestamp();
            this.Gba.Visible = true;
            StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::set_Visible(System.Boolean)");
        }

        public void UpgradeProjects()
        {
            long stopwatch = Stopwatch.GetTimestamp();
            this.Gba.ProjectUpgradeAll();
            StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::ProjectUpgradeAll()");
        }

        /// <summary>
        /// Throws InvalidOperationException on sessions not in Installation mode. With relaunch
        /// false, CtEdit stays shut down and uiMode keeps its value.
        /// </summary>
        public void Reset(bool relaunch = true)
        {
            Contract.Requires<InvalidOperationException>(this.Configuration.ConfigFileMode == DeployType.Installation, "Reset can only be called on an installed Vjc session.");

            VjcConfiguration installedConfig = VjcSession.Installed.Configuration;
            ICollection<VjcProject> systemProject;

            // The master dbf is reset even if shutdown throws. The exception then propagates and
            // the rest of Reset is skipped.
            try
            {
                // Unreference the COM object
                GraphicsAutomation.ShutdownEnvironment();
            }
            finally
            {
                // reset only the master.dbf to out initial state.
                systemProject = this.DbfEditor.ResetMasterDbf();
            }

            // The backup is removed so the next BackupMasterdbf takes a fresh copy.
            if (File.Exists(this.DbfEditor.MasterDbfBkpPath))
            {
                File.Delete(this.DbfEditor.MasterDbfBkpPath);
            }

            // Set the configuration settings to how we expect them to be.
            VjcSession.SetDefaults(installedConfig);

            // Remove all project junctions, and move the true directories back into the folders.
            IEnumerable<string> subfolders = Directory.EnumerateDirectories(installedConfig.UserFolder).Where(JunctionPoint.Exists);

            foreach (string subfolder in subfolders)
            {
                // The junction must be deleted first to free the name for the renamed folder. For
                // example, junction Plant is removed and Plant_Temp is renamed to Plant.
                JunctionPoint.Delete(subfolder);

                // Restore the moved directory if it exists
                string tmpFolder = subfolder + "_Temp";
                if (Directory.Exists(tmpFolder))
                {
                    Directory.Move(tmpFolder, subfolder);
                }
            }

            // Clear out the projects we know about
            this.projects.Clear();
            // A null result leaves the project list empty.
            if (systemProject != null)
            {
                this.projects.AddRange(systemProject);
            }

            if (relaunch)
            {
                // Restart Ctedit.exe
                long stopwatch = Stopwatch.GetTimestamp();
                // Setting Visible on the new COM object launches CtEdit again.
                this.Gba.Visible = true;
                StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::set_Visible(System.Boolean)");

                // Set Ui Mode
                this.uiMode = true;

                // Query for the active project - this is normally done at the start
                // but is necessary to refresh Citect's active project when the COM session is refreshed.
                if (this.activeProjectQueryInProgress)
                {
                    installedConfig.SetRunInformation();
                    this.activeProjectQueryInProgress = false;
                }
            }
        }


        /// <summary>
        /// Returns the list of projects linked, but not part of the system "Include Projects".
        /// </summary>
        /// <returns></returns>
        List<string> GetNewlyAddedProjects()
        {
            // Names are compared with the default case-sensitive comparer. Except also removes
            // duplicate names. The result is never null.
            ICollection<VjcProject> allProjects = this.DbfEditor.GetAllProjects();
            IEnumerable<string> allProjectNames = allProjects.Select(x => x.Name);
            List<string> includeProjects = ProjectDbfEditor.LoadSystemIncludes().ToList();
            includeProjects.Add("Example");
            includeProjects.Add("ExampleSA");

            var diffProjects = allProjectNames.Except(includeProjects);

            return diffProjects.Any() ? diffProjects.ToList() : new List<string>();
        }


        public void GetExternalProjects()
        {
            // Only calls after the first on this session reload the active project information.
            if (!newInstance)
            {
                Installed.Configuration.ReloadActiveProjectInformation();
            }

            this.DbfEditor.GetAllProjects();

            this.newInstance = false;
        }

        /// <summary>
        /// Dispose restores the value seen at creation. Nested disablers must therefore be disposed
        /// in reverse order to leave uiMode correct.
        /// </summary>
        public IDisposable DisableWindowMessages()
        {
            return new UiModeDisabler(this);
        }

        public void ProjectSelect(string projectName)
        {
            long stopwatch = Stopwatch.GetTimestamp();
            this.Gba.ProjectSelect(projectName);
            StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::ProjectSelect(System.String)");
            stopwatch = Stopwatch.GetTimestamp();
            this.Gba.Visible = true;

            StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::set_Visible(System.Boolean)");
        }

        public void VerifyActiveProject(string projectName)
        {
            IGraphicsBuilder2 gb = Gba;

            long stopwatch = Stopwatch.GetTimestamp();
            string activeProject = gb.ProjectSelected();
            StopwatchLogger.LogTime(stopwatch, "Call:System.String GraphicsBuilder.IGraphicsBuilder2::ProjectSelected()");

            // The comparison ignores case.
            if (activeProject.Equals(projectName, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // We will wait, and retry selecting the project three times.
            // Sometimes CtEdit can be busy, so we're giving in this little extra amount of time
            // to do the selection, until it decides to not be busy / give us the right project selection.
            for (int retryCount = 0; retryCount < 3; retryCount++)
            {
                Thread.Sleep(1000);
                stopwatch = Stopwatch.GetTimestamp();
                this.Gba.ProjectSelect(projectName);
                StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::ProjectSelect(System.String)");

                stopwatch = Stopwatch.GetTimestamp();
                string testActiveProject = this.Gba.ProjectSelected();
                StopwatchLogger.LogTime(stopwatch, "Call:System.String GraphicsBuilder.IGraphicsBuilder2::ProjectSelected()");

                if (testActiveProject.Equals(projectName, StringComparison.OrdinalIgnoreCase))
                {
                    return;
                }
            }
        }

        public string GetActiveProject()
        {
            // Marks that the next Reset(relaunch) must reapply run information.
            this.activeProjectQueryInProgress = true;
            string activeProject = String.Empty;
            activeProject = Installed.Configuration.LastDatabase;
            // If Active (Last Loaded) project is set before Run ProjectPath and Run entry , still need to set
            try
            {
                // Run is filled from the last database path only when a last database exists and
                // Run is empty. Any failure is only traced, and the name is still returned.
                if ((!string.IsNullOrEmpty(activeProject))
                    && (string.IsNullOrEmpty(Installed.Configuration.Run)))
                {
                    Installed.Configuration.Run = Installed.Configuration.LastDatabasePath;
                }
            }
            //Exception should be catch as normal as we are checking in COM to Run in IsAssociatedIntallation
            catch (Exception ex)
            {
                Trace.WriteLine("Citect: Error while setting the active project to Run in Citect ini file: " + ex.Message);
            }
            return activeProject;
        }

        /// <summary>
        /// Loops over the pages in CtEdit, returning any graphics pages that
        /// have not been saved.
        /// </summary>
        /// <returns>
        /// The list of modified graphics pages in CtEdit's current project.
        /// </returns>
        public IEnumerable<Page> EnumerateModifiedPages()
        {
            // This is an iterator: nothing runs until enumeration. Each step moves CtEdit's page
            // selection, and the handle, name and dirty flag are all read for the currently
            // selected page.
            IGraphicsBuilder2 gb = Gba;

            var selectedPage = GraphicsAutomation.IterateWrapper(gb, g => g.PageSelectFirst());

            while (selectedPage)
            {
                var pageWindow = new SystemWindow(new IntPtr(gb.PageActiveWindowHandle()));
                var page = Page.FromPageWindow(gb.PageName(), pageWindow);

                // Pages that FromPageWindow cannot map are skipped, as are saved pages.
                if (page != null && gb.PageIsDirty)
                {
                    yield return page;
                }

                selectedPage = GraphicsAutomation.IterateWrapper(gb, g => g.PageSelectNext());
            }
        }

        /// <summary>
        /// Gets the version of the currently loaded system project.
        /// </summary>
        /// <returns>The systems project version</returns>
        string LoadVersion()
        {
            // This runs once, on the first read of SystemProjectVersion. First throws if no
            // "System" project is linked at that point. Lazy caches both the value and such an
            // exception, so later Resets do not refresh it.
            var systemProject = this.Projects.First(p => p.Name.Equals("System", StringComparison.OrdinalIgnoreCase));

            return systemProject.VjcTargetVersion();
        }

        /// <summary>
        /// Sets the project.  All settings and ini options are applied to the current run project.
        /// </summary>
        static void SetDefaults(VjcConfiguration vjcConfig)
        {
            //"ShowSystemProjects=YES"
            vjcConfig.ShowSystemProjects = true;
            //"ShowAllEqNames=NO", 
            vjcConfig.DisplayEquipmentItem = false;
            //"MaxTableRecords=2147483646", 
            vjcConfig.MaxRecords = 2147483646;
            //"TagStartDigit=1",           
            vjcConfig.TagStartDigit = vjcConfig.OriginalTagStartDigit;
            //"Reset=NO"
            vjcConfig.Reset = false;
            //"IncrementalCompile=NO" 
            vjcConfig.IncrementalCompile = false;
        }

        /// <summary>
        /// Full paths resolve relative parts, trailing backslashes are trimmed, and case is
        /// ignored. For example, "C:\Proj\A\" and "c:\proj\a" are equal. Junctions are not
        /// resolved.
        /// </summary>
        static bool PathsTheSame(string path1, string path2)
        {
            return string.Compare(Path.GetFullPath(path1).TrimEnd('\\'), Path.GetFullPath(path2).TrimEnd('\\'), StringComparison.OrdinalIgnoreCase) == 0;
        }


        /// <summary>
        /// Print a given page in the specified project
        /// </summary>
        /// <param name="projectIdentifier"></param>
        /// <param name="pageIdentifier"></param>
        public string PrintPage(string projectIdentifier, string pageIdentifier)
        {
            var reportPath = string.Empty;
            // A null COM interface returns an empty string without printing.
            if (this.Gba != null)
            {
                long stopwatch;
                try
                {
                    stopwatch = Stopwatch.GetTimestamp();
                    this.Gba.Visible = true;
                    StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::set_Visible(System.Boolean)");
                    stopwatch = Stopwatch.GetTimestamp();
                    this.Gba.ProjectSelect(projectIdentifier);
                    StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::ProjectSelect(System.String)");
                    stopwatch = Stopwatch.GetTimestamp();
                    this.Gba.PageOpen(projectIdentifier, pageIdentifier);
                    StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageOpen(System.String,System.String)");

                    // Dialog filling and PagePrint run on separate pool threads at the same time.
                    // WaitAll returns only when both finish, and throws AggregateException if
                    // either faults.
                    var pdfTask = Task.Run(() =>
                        {
                            string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo);
                            // Produces "<project>_<page> (yyyyMMddHHmmss).pdf" with invariant
                            // digits at one-second resolution.
                            string filename = string.Format(CultureInfo.InvariantCulture, "{0}_{1} ({2}).{3}", projectIdentifier, pageIdentifier, timestamp, "pdf");
                            // This stays empty if no save dialog was found. It is read only after
                            // WaitAll.
                            reportPath = this.SavePdfReport(filename);
                        });
                    var printTask = Task.Run(() => this.Gba.PagePrint());
                    Task.WaitAll(new Task[] { pdfTask, printTask });
                }
                finally
                {
                    // The page is closed even when printing or saving throws.
                    stopwatch = Stopwatch.GetTimestamp();
                    this.Gba.PageClose();
                    StopwatchLogger.LogTime(stopwatch, "Call:System.Void GraphicsBuilder.IGraphicsBuilder2::PageClose()");
                }
            }
            return reportPath;
        }

        private string SavePdfReport(string filename)
        {
            var res = false;
            var tempPath = System.IO.Path.Combine(FoundationUtils.Configuration.Folders.Temporary, filename);
            if (System.IO.File.Exists(tempPath))
            {
                System.IO.File.Delete(tempPath);
            }
            // Each of the five attempts sleeps two seconds first, so the dialog is given about ten
            // seconds.
            for (var count = 1; count <= 5; count++) // try for 10seconds
            {
                System.Threading.Thread.Sleep(2000);
                var root = AutomationElement.RootElement;
                // #32770 is the standard Win32 dialog class. Dialogs are then matched only by
                // these exact English captions and control names.
                var dialogCondition = new PropertyCondition(AutomationElement.ClassNameProperty, "#32770");
                var allDialogs = root.FindAll(TreeScope.Descendants, dialogCondition);
                foreach (var item in allDialogs)
                {
                    var dialog = (item as AutomationElement);
                    if (dialog != null)
                    {
                        var caption = dialog.Current.Name;
                        if (caption == "Save Print Output As")
                        {
                            var valuePattern = dialog.FindFirst(TreeScope.Descendants, new AndCondition(new PropertyCondition(AutomationElement.NameProperty, "File name:"), new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Edit))).
                                GetCurrentPattern(ValuePattern.Pattern) as ValuePattern;
                            if (valuePattern != null)
                            {
                                // The full temporary path is typed into the file name box, so the
                                // save location does not depend on the folder the dialog opens in.
                                valuePattern.SetValue(tempPath);
                                var saveButton = dialog.FindFirst(TreeScope.Descendants, new AndCondition(new PropertyCondition(AutomationElement.NameProperty, "Save"), new PropertyCondition(AutomationElement.ControlTypeProperty, ControlType.Button)));
                                if (saveButton != null)
                                {
                                    var InvPattern = saveButton.GetCurrentPattern(InvokePattern.Pattern) as InvokePattern;
                                    InvPattern.Invoke();
                                    res = true;
                                    // Leaves only the dialog loop. The check below then returns
                                    // the path.
                                    break;
                                }
                            }
                        }
                    }
                }
                if (res)
                {
                    return tempPath;
                }
            }
            // No matching dialog within five attempts gives an empty path.
            return string.Empty;
        }
        public void PrepareCitect()
        {
            // Launches CitectIDE only when SetUpgradeFlag returns true.
            if (Installed.Configuration.SetUpgradeFlag())
            {
                string ctedit = Path.Combine(VjcRegistry.BinFolder, "CitectIDE", "CitectIDE.exe");
                Process.Start(ctedit);
                // A fixed 30-second start wait is followed by up to 30 seconds of polling for
                // ExampleSA, so this waits up to a minute. It returns without error if ExampleSA
                // never links.
                System.Threading.Thread.Sleep(30000);
                int retryCount = 6; // try for 30 seconds
                while (!DbfEditor.IsProjectLinked("ExampleSA") && (retryCount > 0))
                {
                    retryCount--;
                    System.Threading.Thread.Sleep(5000);
                }
            }
        }
        public void BackupMasterdbf()
        {
            // An existing backup is never overwritten. The first copy survives until Reset deletes
            // it.
            if (!File.Exists(DbfEditor.MasterDbfBkpPath))
            {
                File.Copy(DbfEditor.MasterDbfPath, DbfEditor.MasterDbfBkpPath);
            }
        }

        

        /// <summary>
        /// Turns uiMode off for a scope and puts back the captured value on Dispose.
        /// </summary>
        class UiModeDisabler : IDisposable
        {
            readonly bool originalValue;
            readonly VjcSession session;

            public UiModeDisabler(VjcSession session)
            {
                this.session = session;
                this.originalValue = session.uiMode;
                session.uiMode = false;
            }

            public void Dispose()
            {
                this.session.uiMode = this.originalValue;
            }
        }
    }
}
