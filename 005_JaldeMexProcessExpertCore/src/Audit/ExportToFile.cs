using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Core.Audit
{
    /// <summary>
    /// Writes the audit trail entries of a time range to a CSV file.
    /// </summary>
    public static class ExportToFile
    {
        /// <summary>
        /// Writes the entries recorded from <paramref name="start"/> up to (not including)
        /// <paramref name="end"/> to <paramref name="filePath"/> and returns how many were written.
        /// </summary>
        public static int Export(string filePath, DateTime start, DateTime end)
        {
            IList<AuditEntry> entries = AuditTrail.Read(start, end);
            using (var writer = new StreamWriter(filePath, false, Encoding.UTF8))
            {
                writer.WriteLine("Time,Severity,User,Action,Entity,Type,State,Message");
                foreach (AuditEntry entry in entries)
                {
                    writer.WriteLine(string.Join(
                        ",",
                        entry.Time.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture),
                        entry.Severity,
                        Quote(entry.User),
                        Quote(entry.Data.Action),
                        Quote(entry.Data.Entity),
                        Quote(entry.Data.EntityType),
                        Quote(entry.State),
                        Quote(entry.Data.Message)));
                }
            }

            return entries.Count;
        }

        private static string Quote(object value)
        {
            string text = Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }
    }
}
