/*
 * Opens the project's Citect.ini from the content's local folder in the installed setup editor and
 * presents the editor as the participant's window. Execute starts the editor, then
 * ConfigureWindowsPosition wraps the editor process's main window and hands it to the window
 * manager. The window manager then gets a 960 by 660 minimum size and a 1024 by 768 requested
 * size. Success is always reported, with Behavior set to Unknown.
 */
namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Security.Permissions;
    using System.Runtime.Serialization;
    using GuestAgent.WindowManagement;
    using VmEssentials.Vm;
    using Vjc.Tools;
    using ProcessExpert.Repository.VmCommands;
    using ProcessExpert.VmEssentials.Commands;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class ShowProjectAdvancedSettings : AccessContent
    {
        /// <summary>
        /// Gets or sets the files of the content the command leaves out.
        /// </summary>
        [DataMember]
        public FileFilter ExcludedFiles { get; set; }


        /// <summary>
        /// Execute this command.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name="FullTrust")]        
        protected override ToolCommandResultBase Execute()
        {
            AccessContentResult result = new AccessContentResult();

            VjcSession.Installed.SetupEditor.Open(System.IO.Path.Combine(this.LocalPath, "Citect.ini"));
            ConfigureWindowsPosition();
            this.Connector.WindowManager.MinimumSize(960, 660);
            this.Connector.WindowManager.RequestNewSize(1024, 768);
            result.HasSucceeded = true;
            this.Behavior = ProcessExpert.RepositoryCache.Behavior.Unknown;

            return result;
        }

        /// <summary>
        /// Sets the win32window properties of subwindow and adds the subwindow to ManagedWindows list
        /// </summary>
        private void ConfigureWindowsPosition()
        {           
            // Relies on SetupEditor.Open in Execute having started this process just before.
            var process = VjcSession.Installed.SetupEditor.SetupProcess;
            var win32Window = new Win32Window(process, process.MainWindowHandle, process.ProcessName);
            win32Window.Position = new PercentagePosition(0, 0, 100, 100);
            win32Window.WaitAndSetAsMainWindow();
            win32Window.SetMarginsToClientRect();
            this.Connector.GetActiveParticipantWindowHandle(2, win32Window.Window);
            // The editor window is the only entry in the array passed to SetWindows.
            this.Connector.WindowManager.SetWindows(new ITrackedWindow[] { win32Window });
            
        }
    }
}
