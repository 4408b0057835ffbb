using System;

namespace JaldeMex.ProcessExpert.FoundationUtils.Source.Extensibility.AboutDataAccess
{
    /// <summary>
    /// A system's backup schedule as the console sends it to a server running as a service.
    /// </summary>
    [Serializable]
    public class UpdateBackupScheduleWrapper
    {
        public BackupScheduleWrapper BackupScheduleWrapper { get; set; }

        public PeSystemWrapper PeSystemWrapper { get; set; }

        public bool IsNew { get; set; }
    }
}
