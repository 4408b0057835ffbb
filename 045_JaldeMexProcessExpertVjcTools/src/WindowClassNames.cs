using System;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    /// <summary>
    /// Class name constants used by win32 and UI Automation
    /// </summary>
    public static class WindowClassNames
    {
        /// <summary>
        /// GDA's window class name
        /// </summary>
        public const String GraphicsBuilder = "CtDraw";

        /// <summary>
        /// Project editor window class name
        /// </summary>
        public const String ProjectEditor = "datent";

        /// <summary>
        /// Citect explorer window's class name
        /// </summary>
        public const String CitectExplorer = "CtOrganise";

        /// <summary>
        /// Graphics toolbox's window class name
        /// </summary>
        public const String GraphicsToolbox = "ctRollup";

        /// <summary>
        /// Project Editor Menu window class name
        /// </summary>
        public const String ProjectEditorMenu = "ctToolBase";

        /// <summary>
        /// Windows taskbar's class name
        /// </summary>
        public const String WindowsTaskbar = "Shell_TrayWnd";

        /// <summary>
        /// Process name of GDA / graphics builder process
        /// </summary>
        public const String GraphicsBuilderProcessName = "CtDraw32";

        /// <summary>
        /// process name of Citect studio
        /// </summary>
        public const String CitectStudioProcessName = "CitectIDE";

        /// <summary>
        /// process name of Cunit editor
        /// </summary>
        public const String ComputerSetupEditor = "ComputerSetupEditor";

        /// <summary>
        /// ClassName of Project Editor Form
        /// </summary>
        public const String ProjectEditorForm = "MDIClient";
    }
}
