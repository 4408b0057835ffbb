using System;
using System.Globalization;
using NLog;

namespace JaldeMex.ProcessExpert.Systems.Source
{
    /// <summary>One run of the scheduled backup of a system, as the backup log records it.</summary>
    public class AutoBackupLog
    {
        public DateTime EventDate { get; set; }

        public bool IsSuccess { get; set; }

        public string Description { get; set; }

        public string System { get; set; }
    }

    /// <summary>
    /// The scheduled backups' log: the "AutoBackup" logger of the server's log configuration.
    /// </summary>
    public static class AutoBackupLogger
    {
        private static readonly Logger Logger = LogManager.GetLogger("AutoBackup");

        public static void Log(AutoBackupLog entry)
        {
            Logger.Log(
                entry.IsSuccess ? LogLevel.Info : LogLevel.Error,
                string.Format(CultureInfo.InvariantCulture, "{0:yyyy-MM-dd HH:mm:ss}\t{1}\t{2}\t{3}", entry.EventDate, entry.System, entry.IsSuccess ? "Succeeded" : "Failed", entry.Description));
        }
    }
}
