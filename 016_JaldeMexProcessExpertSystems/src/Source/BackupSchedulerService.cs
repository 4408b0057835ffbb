/*
 * Runs scheduled system backups from a one-minute timer inside the server. Server status messages
 * reset the shared retry and in-progress state; at runtime they load the enabled schedules and
 * start a clock-aligned timer, and on stop they dispose it. Each tick is skipped while a tick is
 * already running or a migration is flagged. Otherwise it warns about backups due in about fifteen
 * minutes and starts those due now. A backup checks that the database opens and the target folder
 * exists, locks the system, backs it up and copies the file. After two failed attempts in a row it
 * falls back to the next regular schedule.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.Systems.Source.Messages;
using System.IO;
using JaldeMex.ProcessExpert.Data;
using System.Data;
namespace JaldeMex.ProcessExpert.Systems.Source
{
    public static class BackupSchedulerService
    {
        [Subscribe(Source = typeof(object), Message = typeof(ServerStatusNotification))]
        [SuppressMessage(
         "Microsoft.Usage",
         "CA1806:DoNotIgnoreMethodResults",
         Scope = "member",
         Justification = "Ok")]
        public static void OnServerStarted(object source, ServerStatusNotification message)
        {
            // Retry counts and in-progress keys are recreated on every status message, whatever
            // the status, so they start empty after each start or stop notification.
            Retries = new Dictionary<long, int>();
            InProgressBackup = new List<long>();
            if (message.Status == ServerStatus.Runtime)
            {
                LoadSchedules();
                // StartTimer sleeps for up to a minute to align with the clock, so it runs on a
                // pool thread rather than blocking the message handler.
                Task.Run(() => { StartTimer(); });
            }
            if(message.Status == ServerStatus.Stopped || message.Status == ServerStatus.StoppedUnsuccessfully)
            {
                // Only stop statuses release the timer; the null check covers a stop that arrives
                // before a runtime status ever created one.
                if (backupTimer != null)
                {
                    backupTimer.Dispose();
                    backupTimer.Enabled = false;
                }
            }
           
        }

        [Subscribe(Source = typeof(object), Message = typeof(MigrationStatusNotification))]
        [SuppressMessage(
         "Microsoft.Usage",
         "CA1806:DoNotIgnoreMethodResults",
         Scope = "member",
         Justification = "Ok")]
        public static void OnMigration(object source, MigrationStatusNotification message)
        {
            // While this flag is true, every timer tick returns at once without checking
            // schedules.
            migration = message.IsStarted;            
        }

        /// <summary>
        /// Rebuilds the cached enabled schedules and the full system list in a Global scope. The
        /// lock keeps a reload from a change message and one from the timer from running together.
        /// </summary>
        private static void LoadSchedules(BackupSchedule backupSchedule = null)
        {
            lock (_lock)
            {
                allSystemBackupList = new List<BackupSchedule>();
                GetScope().ExecuteRequest(() =>
                {
                    allSystemBackupList = BackupSchedule.AllActiveBackups.Where(b => b.IsBackupEnabled).ToList();
                    allPeSystems = PeSystem.All.ToList();
                    // A non-null argument means the call came from a schedule-change message.
                    // reLoad then makes the next timer tick reload again inside its own scope.
                    if (backupSchedule != null)
                    {
                        //Backup schedule changed, reload.
                        reLoad = true;
                    }
                    foreach (var system in allSystemBackupList)
                    {
                        var peSystem = allPeSystems.FirstOrDefault(p => p.Key == system.SystemKey);
                        if (peSystem != null)
                        {
                            // A schedule whose next run has already passed, and whose system is
                            // not being backed up right now, is updated in memory with saving and
                            // notification turned off.
                            if (system.NextBackupRunSchedule < DateTime.Now && !InProgressBackup.Contains(peSystem.Key))
                            {
                                system.UpdateNextBackupRunSchedule(saveToDatabase: false, notify: false);
                            }
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Replaces any existing timer and aligns the new one to the clock. For example, at
        /// 10:00:42.300 it sleeps 60000 − 42300 = 17700 ms and creates the timer at 10:01:00. The
        /// first Elapsed event fires a full interval later, at 10:02:00, and then every 60 s.
        /// </summary>
        private static void StartTimer()
        {
            var now = DateTime.Now;
            if (backupTimer != null)
            {
                backupTimer.Stop();
                backupTimer.Dispose();
            }
            Thread.Sleep(60000 - (now.Second * 1000 + now.Millisecond));
            backupTimer = new System.Timers.Timer(60000);
            backupTimer.Elapsed += OnTimedEvent;
            backupTimer.AutoReset = true;
            backupTimer.Enabled = true;
        }
        /// <summary>
        /// Only the parent directory of the path must exist, not the file itself. On failure it
        /// logs, sends the two "Back up" notifications, marks the audit failed and writes an
        /// unsuccessful AutoBackupLog entry, then returns false.
        /// </summary>
        public static bool IsBackupPathValid(string path, string name, string systemPath)
        {
            var valid = Directory.Exists(Path.GetDirectoryName(path));
            if (!valid)
            {
                SvcExecutionContext.Current.ServiceHub.Logger.Info($"Backup failed for {name} as selected backup path is invalid");
                NotificationHelper.SendNotification("Back up", systemPath, "Back up System", "$System");
                NotificationHelper.SendNotification("Back up", systemPath, "Selected backup is invalid", "$System",false);
                SvcExecutionContext.Current.AuditProvider.Failed("Failed");
                AutoBackupLogger.Log(new AutoBackupLog { EventDate = DateTime.Now, IsSuccess = false, Description = "Selected Backup Path is invalid", System = name});
            }
            return valid;
        }

        /// <summary>
        /// Each call builds a fresh execution scope on the Global database, using the platform
        /// system session and this host's name; all work in this class runs through such scopes.
        /// </summary>
        private static ISvcExecutionContextScope GetScope()
        {
            var invocationInfo = new InvocationInfo { InMemoryLongEditionId = Guid.Empty, Database = "Global" };
            var contextInfo = new ContextInfo(PlatformServiceHub.Instance.SystemSession, "Global", "Global", invocationInfo, Guid.Empty, Guid.Empty, System.Net.Dns.GetHostName());
            return PlatformServiceHub.Instance.CreateNewExecutionContextScope("Global", contextInfo);
        }

        /// <summary>
        /// Held true for a whole tick, so an Elapsed event that fires while an earlier tick is
        /// still running returns at once instead of overlapping it.
        /// </summary>
        private static bool running = false;
        /// <summary>
        /// Guards LoadSchedules, whether it is called from the change handler, the status handler
        /// or a tick.
        /// </summary>
        private static readonly object _lock = new object();
        private static void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            if(running || migration)
            {                
                return;
            }
            try
            {
                running = true;
                // A single timestamp per tick is used for every comparison, so all schedules are
                // judged against the same instant.
                DateTime runDateTime = DateTime.Now;
                var scope = GetScope();
                scope.ExecuteRequest(() =>
                {
                    // A reload requested by a schedule change is done here, inside the tick's
                    // scope, before the cached lists are read.
                    if(reLoad)
                    {
                        LoadSchedules();
                        reLoad = false;
                    }
                    List<BackupSchedule> scheduleBackupRunList = new List<BackupSchedule>();
                    foreach (var system in allSystemBackupList)
                    {
                        var peSystem = allPeSystems.FirstOrDefault(p => p.Key == system.SystemKey);
                        if (peSystem != null)
                        {
                            // Warning window: the run is between 14 and 15 minutes ahead. For
                            // example, a run at 10:15:00 and a tick at 10:00:20 differ by 14 min
                            // 40 s, so the warning is logged and audited once.
                            if (system.NextBackupRunSchedule > runDateTime && system.NextBackupRunSchedule - runDateTime <= TimeSpan.FromMinutes(NotificationTime) && system.NextBackupRunSchedule - runDateTime >= TimeSpan.FromMinutes(NotificationTime - 1))
                            {
                                scope.ExecuteRequest(() =>
                                {
                                    SvcExecutionContext.Current.ServiceHub.Logger.Info($"{peSystem.Identifier} backup is scheduled for {system.NextBackupRunSchedule}.");
                                    SvcExecutionContext.Current.AuditProvider.RecordEvent(TrailSeverity.Information, $"{peSystem.Identifier} backup is scheduled for {system.NextBackupRunSchedule}. Please close all editors of the system.");
                                });
                            }
                            else if ((runDateTime.Date == system.NextBackupRunSchedule.Date && system.NextBackupRunSchedule.Hour == runDateTime.Hour && system.NextBackupRunSchedule.Minute == runDateTime.Minute) || (runDateTime - system.NextBackupRunSchedule >= TimeSpan.FromMinutes(0) && runDateTime - system.NextBackupRunSchedule <= TimeSpan.FromMinutes(1)))
                            {
                                // Due now means the same date, hour and minute as the tick, or a
                                // run 0 to 1 minute in the past. A run at 10:15:00 matches a tick
                                // at 10:15:00.4 through the first test, and a tick at 10:16:00
                                // still matches through the second.
                                scheduleBackupRunList.Add(system);
                            }
                        }
                    }
                    // Due backups start only after the scan finishes, one after another on this
                    // tick's thread; an exception for one is logged and audited and does not stop
                    // the rest.
                    foreach (var system in scheduleBackupRunList)
                    {
                        var peSystem = allPeSystems.FirstOrDefault(p => p.Key == system.SystemKey);
                        if (peSystem != null)
                        {
                            try
                            {
                                // StartBackup does all its work before returning, so the tick
                                // waits for each backup in turn.
                                StartBackup(system, peSystem);
                            }
                            catch (Exception ex)
                            {
                                var message = $"Scheduled backup could not be started for {peSystem.Identifier}: {ex.Message}";
                                SvcExecutionContext.Current.ServiceHub.Logger.Info(message);
                                SvcExecutionContext.Current.AuditProvider.RecordEvent(TrailSeverity.Information, message);
                            }
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // An exception that escapes the tick is reported through a new Global scope rather
                // than the tick's own scope.
                GetScope().ExecuteRequest(() =>
                {
                    var message = $"Scheduled backup check failed: {ex.Message}";
                    SvcExecutionContext.Current.ServiceHub.Logger.Info(message);
                    SvcExecutionContext.Current.AuditProvider.RecordEvent(TrailSeverity.Information, message);
                });
            }
            finally
            {
                // Cleared even after a failure; otherwise every later tick would return at once.
                running = false;
            }
        }

        /// <summary>
        /// Treats the system as corrupt when any exception escapes opening its database in a new
        /// scope and reading ^Version, and returns true after logging and auditing that the backup
        /// can't start.
        /// </summary>
        private static bool IsSystemCorrupt(string database)
        {
            try
            {
                {
                    // Load system not to check the current state of the system, but to chek if we can open the database and modify it.
                    // This is needed for the case when the system is corrupt and we should not start the backup
                    // We should use a new scope to avoid affecting any actual processing
                    SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(database, SvcExecutionContext.Current.Info)
                        .ExecuteRequest(() =>
                                        {
                                            // If the provider is not a Context, the
                                            // null-conditional call skips the read, and the check
                                            // passes unless the scope itself throws.
                                            var context = SvcExecutionContext.Current.DataProvider as Context;
                                            //touch the version number to check for DB integrity
                                            context?.Evaluate<string>("^Version");
                                            SvcExecutionContext.Current.DoNotCommit();
                                        });
                }
            }
            catch (Exception)
            {
                const string infoMsg = "Unable to start backup as system is corrupt.";
                SvcExecutionContext.Current.ServiceHub.Logger.Info(infoMsg);
                SvcExecutionContext.Current.AuditProvider.RecordEvent(TrailSeverity.Information, infoMsg);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the whole attempt synchronously in a Global scope and always returns a completed
        /// Task holding true, whatever the outcome. A system whose key is already in
        /// InProgressBackup is skipped.
        /// </summary>
        private static Task<bool> StartBackup(BackupSchedule system, PeSystem peSystem)
        {
            var reAttempt = 0;
            if (!InProgressBackup.Contains(system.SystemKey))
            {
                GetScope().ExecuteRequest(() =>
                {
                    // The key is added before any check and removed in finally, so another call
                    // for the same system during this attempt does nothing.
                    InProgressBackup.Add(system.SystemKey);
                    try
                    {
                    bool reSchdule = false;
                    // An entry in Retries means the previous attempt failed, so its count is
                    // resumed and this run is treated as a retry.
                    if (Retries.Keys.Contains(system.SystemKey))
                    {
                        reAttempt = Retries[system.SystemKey];
                        reSchdule = true;
                    }
                    // The corrupt check runs first and short-circuits, so the path is not checked
                    // or reported for a corrupt system. Substring(1) drops the first character of
                    // the system path passed for notifications.
                    if (!IsSystemCorrupt(peSystem.Namespace) && IsBackupPathValid(system.BackupPath, peSystem.Identifier, peSystem.Path.Substring(1)))
                    {
                        peSystem.LockForModification(peSystem.Identifier);
                        if (!RunBackup(peSystem, system))
                        {
                            // With retryCount 2, a first failure takes reAttempt from 0 to 1,
                            // reschedules and stores 1. The next failure resumes at 1 and reaches
                            // 2, which equals retryCount, so rescheduling stops and UpdateRetries
                            // drops the key.
                            reAttempt++;
                            if (reAttempt == retryCount)
                            {
                                reSchdule = false;
                                var message = string.Format("Couldnt Backup {0} after {1} tries. Backup will now run at next schedule", peSystem.Identifier, retryCount);
                                SvcExecutionContext.Current.ServiceHub.Logger.Info(message);
                                SvcExecutionContext.Current.AuditProvider.RecordEvent(TrailSeverity.Information, message);
                            }
                            else
                            {
                                reSchdule = true;
                                var message = string.Format("Retrying {0} backup in 10 mins", peSystem.Identifier);
                                SvcExecutionContext.Current.ServiceHub.Logger.Info(message);
                                SvcExecutionContext.Current.AuditProvider.RecordEvent(TrailSeverity.Information, message);
                            }
                            UpdateRetries(system, reAttempt);
                        }
                        else
                        {
                            reSchdule = false;
                            // Success clears any stored count, so a later failure starts again
                            // from zero.
                            Retries.Remove(system.SystemKey);
                        }
                    }
                    else
                    {
                        // A corrupt database or a missing backup folder counts as a failed
                        // attempt, exactly like a failed backup.
                        reAttempt++;
                        if (reAttempt == retryCount)
                        {
                            reSchdule = false;
                            var message = string.Format("Couldnt Backup {0} after {1} tries. Backup will now run at next schedule", peSystem.Identifier, retryCount);
                            SvcExecutionContext.Current.ServiceHub.Logger.Info(message);
                            SvcExecutionContext.Current.AuditProvider.RecordEvent(TrailSeverity.Information, message);
                        }
                        else
                        {
                            reSchdule = true;
                            var message = string.Format("Retrying {0} backup in 10 mins", peSystem.Identifier);
                            SvcExecutionContext.Current.ServiceHub.Logger.Info(message);
                            SvcExecutionContext.Current.AuditProvider.RecordEvent(TrailSeverity.Information, message);
                        }
                        UpdateRetries(system, reAttempt);
                    }

                    // reSchdule is true only after a first failure; it is false after success or
                    // after the last allowed attempt.
                    system.UpdateNextBackupRunSchedule(reSchdule);
                    }
                    finally
                    {
                        // Cleanup always runs; AfterSystemBackup is only reached when nothing above throws.
                        peSystem.ReleaseModificationLock();
                        InProgressBackup.Remove(system.SystemKey);
                    }
                    SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(peSystem, new AfterSystemBackup(peSystem.Namespace));
                });
            }
            return Task.FromResult(true);
        }

        /// <summary>
        /// Keeps the failed-attempt count per system key. Reaching retryCount removes the key, so
        /// the next failure starts counting from zero.
        /// </summary>
        private static void UpdateRetries(BackupSchedule backupSchedule, int reTries)
        {
            if (reTries == retryCount)
                //After two retries the backup will occur at the next scheduled time, So remove retries 
                Retries.Remove(backupSchedule.SystemKey);
            else if (Retries.Keys.Contains(backupSchedule.SystemKey))
                Retries[backupSchedule.SystemKey] = reTries;
            else
                Retries.Add(backupSchedule.SystemKey, reTries);
        }

        /// <summary>
        /// Returns true unless an exception occurs anywhere from acquiring exclusive access to
        /// copying the file. Such failures are logged, audited and written to the AutoBackupLog,
        /// never rethrown.
        /// </summary>
        private static bool RunBackup(PeSystem peSystem, BackupSchedule backupSchedule)
        {
            string filename = "";
            bool result = true;
            GetScope().ExecuteRequest(() =>
            {
                try
                {
                    SvcExecutionContext.Current.ServiceHub.Logger.Info($"Backup started for {peSystem.Identifier}");
                    NotificationHelper.SendNotification("Back up", peSystem.Path.Substring(1), "Back up System", "$System");

                    Domain.AcquireExclusiveSystemAccess(peSystem, "Back Up");
                    filename = Domain.Backup(peSystem);

                    // The copy keeps the folder and base name of BackupPath, appends a 14-digit
                    // local timestamp and always uses .sbf. For example, D:\Backups\Plant.bak
                    // becomes D:\Backups\Plant(<yyyyMMddHHmmss>).sbf.
                    var dirName = Path.GetFileNameWithoutExtension(backupSchedule.BackupPath);
                    var dir = Path.GetDirectoryName(backupSchedule.BackupPath);
                    var timestamp = DateTime.Now.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo);
                    var copynameTs = $"{dirName}({timestamp}){".sbf"}";
                    var fullCopyName = Path.Combine(dir, copynameTs);
                    string sourceFileName = filename;
                    NotificationHelper.SendNotification("Back up", peSystem.Path.Substring(1), "Copying file to backup path", "$System");
                    // Overwriting is allowed, so two copies made in the same second for the same
                    // path replace each other.
                    File.Copy(sourceFileName, fullCopyName, true);
                    SvcExecutionContext.Current.AuditProvider.Success("Completed");
                    SvcExecutionContext.Current.ServiceHub.Logger.Info($"Backup completed for {peSystem.Identifier}");
                }
                catch (Exception ex)
                {
                    SvcExecutionContext.Current.ServiceHub.Logger.Info($"Backup failed for {peSystem.Identifier}");
                    SvcExecutionContext.Current.AuditProvider.Failed("Failed");
                    AutoBackupLogger.Log(new AutoBackupLog { EventDate = DateTime.Now, IsSuccess = false, Description = ex.Message, System = peSystem.Identifier });
                    result = false;
                }
            });
            return result;
        }

        [Subscribe(Source = typeof(BackupSchedule), Message = typeof(BackupScheduleChanged))]
        public static void HandleSystemBackupScheduleChanged(BackupSchedule system, BackupScheduleChanged notification)
        {
            // The reload happens at once; passing the schedule also sets reLoad, so the next tick
            // reloads again.
            LoadSchedules(system);
        }

        /// <summary>
        /// Minutes ahead of a scheduled run at which the warning is recorded.
        /// </summary>
        private const int NotificationTime = 15;
        /// <summary>
        /// Failed attempts in a row before a backup waits for its next regular schedule.
        /// </summary>
        private const int retryCount = 2;
        /// <summary>
        /// Keys of systems whose backup attempt is under way.
        /// </summary>
        private static List<long> InProgressBackup;
        /// <summary>
        /// Failed-attempt count per system key, present only between a first failure and the next
        /// success or final failure.
        /// </summary>
        private static Dictionary<long, int> Retries;
        /// <summary>
        /// Cached enabled schedules and all systems, refreshed by LoadSchedules and read by every
        /// tick.
        /// </summary>
        private static List<BackupSchedule> allSystemBackupList;
        private static List<PeSystem> allPeSystems;
        private static System.Timers.Timer backupTimer;
        /// <summary>
        /// Set by a schedule change and consumed by the next tick.
        /// </summary>
        private static bool reLoad = false;
        private static bool migration = false;
    }
}
