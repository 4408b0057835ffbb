using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.FoundationUtils.Source.Extensibility.AboutDataAccess
{
    /// <summary>
    /// The automatic backup schedules of all systems, as the system server's console shows them.
    /// </summary>
    [Serializable]
    public class AutoBackupDetails
    {
        public List<BackupScheduleWrapper> BackupSchedules { get; set; }
        public List<PeSystemWrapper> PeSystems { get; set; }
    }

    /// <summary>
    /// A system's backup schedule, copied out of the data store.
    /// </summary>
    [Serializable]
    public partial class BackupScheduleWrapper
    {
        public long SystemKey { get; set; }
        public string BackupPath { get; set; }
        public long BackupTime { get; set; }
        public string DayOfWeek { get; set; }
        public string Description { get; set; }
        public string Frequency { get; set; }
        public bool IsBackupEnabled { get; set; }
        public DateTime LastBackup { get; set; }
        public int MonthlyBackupDay { get; set; }
        public DateTime NextBackupRunSchedule { get; set; }
    }

    /// <summary>
    /// A system's identity, copied out of the data store.
    /// </summary>
    [Serializable]
    public class PeSystemWrapper
    {
        public string Identifier { get; set; }
        public long Key { get; set; }
    }
}
