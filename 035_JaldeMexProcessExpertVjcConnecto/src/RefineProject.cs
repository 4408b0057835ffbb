/*
 * Concrete refine command. Its window setup runs before the project is restored: the graphics
 * builder window is restyled, filled and minimized, then the IDE window is filled and maximized.
 * Editor panels and toolbars are hidden, and the window manager is given that window with a 1024
 * by 768 size request. After restore it only records ProjectName in the connector session under
 * ProjectSessionProperty, which SaveProject reads back to pick the pages to save.
 */
using JaldeMex.ProcessExpert.GuestAgent.WindowManagement;
using JaldeMex.ProcessExpert.Vjc.Connector.Utilities;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using JaldeMex.ProcessExpert.Vjc.Tools;
    using JaldeMex.ProcessExpert.FoundationUtils;

    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class RefineProject : RefineBase
    {
        public const string ProjectSessionProperty = "Project";

        [DataMember]
        public bool IsProjectUpgradeRequired { get; set; }

        protected override void ProcessProject(VjcProject vjcProject, StopwatchLogger timer)
        {
            this.Connector.SetSessionProperty(ProjectSessionProperty, ProjectName);
        }

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void ConfigureWindowsPosition()
        {
            VjcSession.Installed.EnsureVisible();
            // The upgrade runs only when requested, and before any window is repositioned.
            if (this.IsProjectUpgradeRequired)
            {
                VjcSession.Installed.UpgradeProjects();
            }

            ResetGraphicsBuilderWindowParent();

            // The graphics participant's handle is passed to the lookup of the CitectIDE window in
            // this terminal session.
            System.IntPtr citectWindowOld = this.Connector.GetActiveParticipantWindowHandle((int)CitectProcess.Graphics, null);
            var citectWindow = Display.GetWin32Window("CitectIDE", citectWindowOld, false, this.Connector.TerminalSessionId);
            // Position and state change only when both the window and its wrapped form were found.
            if (citectWindow != null && citectWindow.Window != null)
            {
                citectWindow.Position = new PercentagePosition(0, 0, 100, 100);
                citectWindow.Window.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            }

            var connector = (ToolConnector)this.Connector;
            connector.HideCitectProjectEditor();
            connector.HideGraphicsEditorToolBars();

            this.Connector.WindowManager.SetWindows(new[] { citectWindow });
            this.Connector.WindowManager.RequestNewSize(1024, 768);
        }

        private void ResetGraphicsBuilderWindowParent()
        {
            this.Connector.ResetWindowParent();

            var graphicIntPtr = this.Connector.GetActiveParticipantWindowHandle((int)CitectProcess.GraphicsBuilder);
            // A zero handle means there is no graphics builder window, so restyling, toolbox
            // handling and minimizing are all skipped.
            if (graphicIntPtr != System.IntPtr.Zero)
            {
                var win32Window = Display.GetWin32Window("CtDraw32", graphicIntPtr, false, this.Connector.TerminalSessionId);

                if (win32Window != null)
                {
                    // The caption style is applied first; the window is then filled, its toolbox
                    // handled, and finally minimized.
                    NativeMethods.SetWindowLongA(graphicIntPtr, ToolConnector.GWL_STYLE, NativeMethods.WinStyle.WS_VISIBLESTYLEWITHCAPTION);

                    win32Window.Position = new PercentagePosition(0, 0, 100, 100);

                    VmCommandsHelper.ManageGraphicsToolBox(this.Connector, true, new List<Win32Window>{win32Window});

                    win32Window.Window.WindowState = System.Windows.Forms.FormWindowState.Minimized;
                }
             }
        }
    }
}
