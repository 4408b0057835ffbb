using System;

namespace JaldeMex.ProcessExpert.Systems
{
    public partial class BackupSchedule
    {
        /// <summary>
        /// Moves the next run on: RetryTime minutes from now after a failed backup, else to the
        /// schedule's next run. Without saveToDatabase the move stays in memory (the scheduler's
        /// copy only); without notify the change is written but not reported to the listeners.
        /// </summary>
        public void UpdateNextBackupRunSchedule(bool retry = false, bool saveToDatabase = true, bool notify = true)
        {
            DateTime next = this.GetNextBackupTime(retry);
            if (!saveToDatabase)
            {
                this.nextBackupRunSchedule = next;
                return;
            }

            if (this.nextBackupRunSchedule != next)
            {
                DateTime oldValue = this.nextBackupRunSchedule;
                this.nextBackupRunSchedule = next;
                this.OnModified("NextBackupRunSchedule", next, oldValue, notify);
            }
        }
    }
}
