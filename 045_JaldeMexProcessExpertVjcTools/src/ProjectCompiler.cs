namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Security.Permissions;
    using System.Threading;
    using ManagedWinapiExt;
    using JaldeMex.ProcessExpert.Vjc.Tools.Utilities;

    /// <summary>
    /// Handles project compilation.
    /// </summary>
    internal partial class ProjectCompiler
    {
        /// <summary>
        /// Cmpare 32 cancel compile message
        /// </summary>
        private static readonly int WmCompileCancel = WinApiExtension.RegisterWindowMessage("WM_COMPILERCANCEL");

        /// <summary>
        /// Configuration for the compiler.
        /// </summary>
        private readonly VjcConfiguration citectConfig;

        /// <summary>
        /// Path to the cmp32 executable
        /// </summary>
        private readonly string cmp32Exe;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectCompiler"/> class.
        /// </summary>
        /// <param name="config">The configuration required for compiling.</param>
        public ProjectCompiler(VjcConfiguration config)
        {
            this.citectConfig = config;
            this.cmp32Exe = Path.Combine(this.citectConfig.BinFolder, @"CtCmp32.exe");
        }

        /// <summary>
        /// Compiles a supervision project.
        /// </summary>
        /// <param name="project">The project requiring compilation.</param>
        /// <returns>Returns the compilation errors</returns>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public IList<CompileErrorRecord> Compile(VjcProject project)
        {
            // Quotes are stripped because each value is wrapped in double quotes on the command
            // line, and a quote inside would break the argument.
            var location = this.citectConfig.Location == null ? null : this.citectConfig.Location.Replace("\"", string.Empty);
            var projectName = project.Name == null ? null : project.Name.Replace("\"", string.Empty);
            var p = Process.Start(this.cmp32Exe, string.Format(CultureInfo.InvariantCulture, "-I\"{0}\" -D\"{1}\" -o", location, projectName));
            if(p == null)
            {
                // No process was started, so an empty error list is returned.
                return new List<CompileErrorRecord>();
            }

            try
            {
                var counter = 0;
                // Polls about 101 times at 10 ms, roughly one second, for the compiler window; if
                // none appears, a zero handle is passed on.
                while (p.MainWindowHandle == IntPtr.Zero)
                {
                    if (counter++ > 100)
                    {
                        break;
                    }

                    Thread.Sleep(10);
                    p.Refresh();
                }

                // hide the compiler window
                NativeMethods.ShowWindow(p.MainWindowHandle, 0);
            }
            catch
            {
            }

            // Errors are read from the project's errlog table, which is only complete once the
            // compiler exits.
            p.WaitForExit();
            return GetCompileErrors(project);
        }

        /// <summary>
        /// Gets the compile errors.
        /// </summary>
        /// <param name="project">Vijeo Citect Project</param>
        /// <returns>Returns the list of data errors</returns>
        private static IList<CompileErrorRecord> GetCompileErrors(VjcProject project)
        {
            var errors = VjcSession.Installed.DbfEditor.ListTableRecords(project.Location, "errlog", false);
            var errorList = new List<CompileErrorRecord>();
            foreach (var error in errors)
            {
                var errorRecord = new CompileErrorRecord();
                // Rows without E_TYPE are still added, as records with every field left at its
                // default.
                if (error.ContainsKey("E_TYPE"))
                {
                    var locationString = string.Empty;

                    // Error column formatting like ErrLog_Col_Error
                    string tempValue;
                    error.TryGetValue("E_ERROR", out tempValue);
                    errorRecord.Error = tempValue;

                    // Pes Error message
                    errorRecord.PesMessage = TranslateErrortoPES(tempValue);

                    // Context column formatting like ErrLog_Col_Context
                    string context;
                    error.TryGetValue("E_CONTEXT", out context);
                    errorRecord.Context = context;

                    // File Path to the error will be constructed in series below
                    // Table column formatting like $Ctg/IO/IOSetup, so split the last segment.
                    string key;
                    if (error.TryGetValue("E_TABLE", out key) && !string.IsNullOrEmpty(key))
                    {
                        if (key.Contains("\\"))
                        {
                            // Keeps the last path segment without extension: "$Ctg\IO\IOSetup.dbf"
                            // becomes "IOSetup".
                            key = key.Substring(key.LastIndexOf('\\') + 1).Split('.')[0];
                        }

                        locationString = string.Format(CultureInfo.InvariantCulture, "Table:{0}", key);
                    }

                    // Record column formatting like [4]ClusterName
                    if (error.TryGetValue("E_REC", out key) && !string.IsNullOrEmpty(key))
                    {
                        locationString = string.Format(CultureInfo.InvariantCulture, "{0} Record:{1}", locationString, key);
                    }

                    // Field column formatting like Label
                    if (error.TryGetValue("E_FIELD", out key) && !string.IsNullOrEmpty(key))
                    {
                        locationString = string.Format(CultureInfo.InvariantCulture, "{0} Field:{1}", locationString, key);
                    }

                    // Page column formatting like ClusterName.ClusterEquipment.FLTControlLoop
                    if (error.TryGetValue("E_PAGE", out key) && !string.IsNullOrEmpty(key))
                    {
                        locationString = string.Format(CultureInfo.InvariantCulture, "{0} Page:{1}", locationString, key);
                    }

                    errorRecord.Location = locationString;

                    // An E_TYPE outside these four values leaves SeverityType at its default.
                    switch (error["E_TYPE"])
                    {
                        case "ERROR":
                        case "FATAL":
                            errorRecord.SeverityType = SeverityType.Error;
                            break;
                        case "WARNING":
                            errorRecord.SeverityType = SeverityType.Warning;
                            break;
                        case "INFORMATION":
                            errorRecord.SeverityType = SeverityType.Information;
                            break;
                    }
                }

                errorList.Add(errorRecord);
            }

            return errorList;
        }

        /// <summary>
        /// Translate Compile errors
        /// </summary>
        /// <param name="errorString">Error string to translate</param>
        /// <returns>Returns Translated error</returns>
        private static string TranslateErrortoPES(string errorString)
        {
            string error = string.Empty;
            if (string.IsNullOrEmpty(errorString))
            {
                return error;
            }

            // Get the error code
            string errCode = errorString.Substring(errorString.LastIndexOf('(') + 1).Split(')')[0];
            if (!string.IsNullOrEmpty(errCode))
            {
                switch (errCode)
                {
                    case "F4027":
                        error = "No relationship with a tag container is defined for the I/O device  (or/and)" + Environment.NewLine +
                                "The ‘Protocol’ attribute of the tag container is not set to OFSOPC.";
                        break;
                    case "F4002":
                        error = "Please perform project Refine and Save.";
                        break;
                    default:
                        error = string.Empty;
                        break;
                }
            }

            return error;
        }
    }
}
