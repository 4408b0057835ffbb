namespace JaldeMex.ProcessExpert.FoundationUtils
{
    using System.Diagnostics;
    using System.Security.Permissions;

    /// <summary>
    /// Shell process helper class.
    /// </summary>
    public static class ShellProcHelper
    {
        /// <summary>
        /// Executes process and wait
        /// </summary>
        /// <param name="procName">The name of the executable process.</param>
        /// <param name="cmdLineArgs">The command line arguments.</param>
        /// <param name="runAs">True if process needs to be run as administrator privilege.</param>
        /// <returns>True is process execution is successful.</returns>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public static bool ExecProcAndWait(string procName, string cmdLineArgs, bool runAs)
        {
            // The process is started directly, without the shell and with no window, unless run as
            // administrator. The process
            // object is not disposed here.
            Process proc = new Process();
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.FileName = procName;
            proc.StartInfo.Arguments = cmdLineArgs;

            if (runAs)
            {
                // To run process as administrator this must be set to "runas"
                proc.StartInfo.UseShellExecute = true;
                proc.StartInfo.Verb = "runas";
            }

            proc.Start();
            // This blocks the caller until the child exits, with no timeout.
            proc.WaitForExit();
            // Only exit code 0 counts as success. A start failure throws instead of returning
            // false.
            return proc.ExitCode == 0;
        }
    }
}
