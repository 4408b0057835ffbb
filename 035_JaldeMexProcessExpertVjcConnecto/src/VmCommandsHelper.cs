namespace  JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using System.Xml;

    using FoundationUtils;
    using ManagedWinapiExt;
    using Repository.VmCommands;
    using Tools;
    using Vjc.Common;
    using VmEssentials.Connector;

    internal static class VmCommandsHelper
    {
        private const string CitectDrawWindowProperty = "CitectDraw";

        // In graphics-editor, the toolbox window position is fixed: 500, 55 relative to main window position.
        // The relative position for the toolbox window is: 500, 68.
        private const int XPos = 500;
        private const int YPos = 55;
        private const int TopMenuHeight = 13;

        internal static void ConfigureWindowsPosition(ToolConnectorBase baseConnector, bool isPageRefine, bool isProjectUpgradeRequired)
        {
            // Ensure the WorkspaceWindow is still present after possible import and compile actions
            VjcSession.Installed.EnsureVisible();

            if (isProjectUpgradeRequired)
            {
                VjcSession.Installed.UpgradeProjects(); // to ensure that new Projects have been generated for Dbs that have been released to the VM
            }

            var windowsList = new List<GuestAgent.WindowManagement.Win32Window>();
            var citectDrawWindow = Display.GetWin32Window("CtDraw32", baseConnector.GetActiveParticipantWindowHandle(1, null), false, baseConnector.TerminalSessionId);

            if (citectDrawWindow != null)
            {
                citectDrawWindow.Position = new GuestAgent.WindowManagement.PercentagePosition(0, 0, 100, 100);
                citectDrawWindow.HideTitleBar();
                citectDrawWindow.DisableMenuItems(DisabledMenuItems);
            }

            windowsList.Add(citectDrawWindow);

            // Tool boxes
            ManageGraphicsToolBox(baseConnector, isPageRefine, windowsList);

            // resizing
            var connector = (ToolConnector)baseConnector;

            connector.HideCitectProjectEditor();

            var oInfo = (VmEssentials.Info.WrapInfo)connector.DisplayInfo();
            connector.ResizeDisplayArea(oInfo.Width, oInfo.Height);

            // update the ctDraw window handle incase if it has changed as a result of project Upgrade.
            baseConnector.SetSessionProperty(CitectDrawWindowProperty, citectDrawWindow);
        }

        /// <summary>
        /// Positions the graphics toolbox windows and registers them with the window manager.
        /// </summary>
        /// <param name="baseConnector">The connector.</param>
        /// <param name="isPageRefine">Whether a page is being refined.</param>
        /// <param name="windowsList">The windows to register.</param>
        public static void ManageGraphicsToolBox(ToolConnectorBase baseConnector, bool isPageRefine, IList<GuestAgent.WindowManagement.Win32Window> windowsList)
        {
            if (ManagedWinapi.Windows.SystemWindow.AllToplevelWindows.Length > 0)
            {
                if (windowsList == null)
                {
                    windowsList = new List<GuestAgent.WindowManagement.Win32Window>();
                }

                var toolBoxWindows = ManagedWinapi.Windows.SystemWindow.AllToplevelWindows.Where(w => w.ClassNameOrEmpty() == "ctRollup");

                int index = 0;
                int xVal = isPageRefine ? XPos : 0;
                foreach (var toolBox in toolBoxWindows)
                {
                    var win32Window = new GuestAgent.WindowManagement.Win32Window(null, toolBox.HWnd, "ctRollup", true, false);
                    win32Window.Window.VisibilityFlag = true;
                    var yVal = YPos - (51 * index);

                    // When in Local Page Validation mode the top menu of the window is visible
                    if (isPageRefine)
                    {
                        yVal = yVal + TopMenuHeight;
                    }
                    win32Window.RenameIdentifier(index);
                    win32Window.Position = new GuestAgent.WindowManagement.PercentagePosition(xVal, yVal, 0, 0);
                    windowsList.Add(win32Window);
                    index++;
                }

                baseConnector.WindowManager.SetWindows(windowsList.ToArray());
            }
        }

        private static readonly List<string> DisabledMenuItems = new List<string>()
        {
            "File/Close",
            "File/Exit",
            "Tools/Update Pages",
            "Tools/Pack Libraries",
            "Window/Cascade",
            "Window/Tile Horizontally",
            "Window/Tile Vertically",
        };

        public static string GetPngPath(
            XmlWriter catalogStream,
            Genie genie,
            ToolConnectorBase connector,
            string localPath)
        {
            connector.Logger.Trace("Genie {0}.{1}", genie.Library.Name, genie.Name);

            using (new ExtractGenieInfo.Closure(catalogStream, "Genie", genie.Name))
            {
                using (new ExtractGenieInfo.Closure(catalogStream, "Properties"))
                {
                    foreach (var p in genie.EnumerateLibraryProperties())
                    {
                        using (new ExtractGenieInfo.Closure(catalogStream, "Property", p.Name))
                        {
                        }
                    }
                }
            }

            var path = Path.Combine(localPath, "resources", genie.Library.Name);
            Directory.CreateDirectory(path);
            string fullItemPath = Path.Combine(path, genie.Name + ".png");
            using (var fileStream = File.Create(fullItemPath))
            {
                genie.StoreThumbnail(fileStream);
            }

            return fullItemPath.Substring(localPath.Length).Trim(new char[]{'\\'});
        }
}

}
