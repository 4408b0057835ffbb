namespace JaldeMex.ProcessExpert.FoundationServices
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    /// <summary>
    /// One run of a system's automatic backup, as the backup scheduler records it.
    /// </summary>
    public class AutoBackupLog
    {
        public DateTime EventDate { get; set; }

        public bool IsSuccess { get; set; }

        public string Description { get; set; }

        public string System { get; set; }
    }

    /// <summary>
    /// The automatic backups' log: the server's backup scheduler appends to it, the system server's
    /// console reads it. One tab-separated line a run, in the machine's common application data.
    /// </summary>
    public static class AutoBackupLogger
    {
        private static readonly object Sync = new object();

        private static readonly string FilePath = Path.Combine(
            global::System.Environment.GetFolderPath(global::System.Environment.SpecialFolder.CommonApplicationData), "JaldeMex", "ProcessExpert", "AutoBackup.log");

        public static void Log(AutoBackupLog entry)
        {
            var line = string.Join(
                "\t",
                entry.EventDate.ToString("o", CultureInfo.InvariantCulture),
                entry.IsSuccess.ToString(CultureInfo.InvariantCulture),
                Clean(entry.System),
                Clean(entry.Description));
            lock (Sync)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                File.AppendAllText(FilePath, line + global::System.Environment.NewLine);
            }
        }

        /// <summary>
        /// The entries logged so far, oldest first; lines that don't parse are skipped.
        /// </summary>
        public static List<AutoBackupLog> Read()
        {
            var entries = new List<AutoBackupLog>();
            string[] lines;
            lock (Sync)
            {
                if (!File.Exists(FilePath))
                {
                    return entries;
                }

                lines = File.ReadAllLines(FilePath);
            }

            foreach (var line in lines)
            {
                var fields = line.Split('\t');
                if (fields.Length == 4
                    && DateTime.TryParse(fields[0], CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var date)
                    && bool.TryParse(fields[1], out var success))
                {
                    entries.Add(new AutoBackupLog { EventDate = date, IsSuccess = success, System = fields[2], Description = fields[3] });
                }
            }

            return entries;
        }

        private static string Clean(string text)
        {
            return (text ?? string.Empty).Replace('\t', ' ').Replace("\r", " ").Replace('\n', ' ');
        }
    }
}
