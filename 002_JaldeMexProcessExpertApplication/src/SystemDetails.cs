/*
 * Supplies data for an about dialog and its backup settings: instance counts per system, licensed
 * instance limits, and the list and editing of automatic backup schedules. All data access runs
 * inside a Global execution context scope. The static runningPeSystem field is set and cleared by
 * the BeforeSystemBackup and AfterSystemBackup message handlers, and UpdateBackupSchedule reads it
 * to refuse edits for a system whose backup is in progress. After a schedule is saved, a
 * background task opens its own scope and publishes BackupScheduleChanged on the message bus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Source.Messages;

namespace JaldeMex.ProcessExpert.Application
{
    [AboutDataAccessAttribute]
    public class SystemDetails : IApplicationDetails
    {
        /// <summary>
        /// Key of the system whose backup is currently running, or 0 when none is; it is static, so
        /// the static message handlers and the instance methods share it.
        /// </summary>
        private static Int64 runningPeSystem;
        /// <summary>
        /// Fetches the instance count details.
        /// </summary>
        /// <returns></returns>
        public List<FoundationUtils.Extensibility.SystemInstanceCountDetails> FetchInstanceCountDetails()
        {
            var invocationInfo = new InvocationInfo();
            var defaultContext = new ContextInfo(null, "Global", string.Empty, invocationInfo, Guid.Empty, Guid.Empty, string.Empty);
            var dataProviderSelector = new DataProviderInitializer("Global", defaultContext);
            // The Global scope is assembled by hand here, with an empty invocation and empty
            // GUIDs, instead of through CreateNewExecutionContextScope as the other methods do.
            var executionScope = new SvcExecutionContextScope("Global", defaultContext, PlatformServiceHub.Instance, dataProviderSelector);
            List<SystemInstanceCountDetails> systemsInstanceCountList = new List<SystemInstanceCountDetails>();
            executionScope.ExecuteRequest(() =>
            {
                // The current database is saved so it can be put back after the loop has switched
                // into each system's namespace.
                var globalNamespace = SvcExecutionContext.Current.DataProvider.Database;
                var systems = SvcExecutionContext.Current.DataProvider.All<PeSystem>();
                try
                {
                    foreach (var system in systems)
                    {
                        // A single exclusively locked system ends the whole count: the exception
                        // thrown below is caught, and the method returns null instead of a partial
                        // list.
                        if (!system.Namespace.IsLockedExclusive())
                        {
                            // A view lock is held while the system's namespace is active and is
                            // released right after its instances have been counted.
                            system.LockForViewing(system.Identifier, "About Dialog");
                            var systemInstanceCountInfo = new FoundationUtils.Extensibility.SystemInstanceCountDetails();
                            // Switching Database to the system's namespace makes the following
                            // All<ApplicationInstance>() count only that system's instances.
                            SvcExecutionContext.Current.DataProvider.Database = system.Namespace;
                            systemInstanceCountInfo.SystemName = system.Identifier;
                            systemInstanceCountInfo.InstanceCount = SvcExecutionContext.Current.DataProvider.All<ApplicationInstance>().Count();
                            systemsInstanceCountList.Add(systemInstanceCountInfo);
                            SvcExecutionContext.Current.LockProvider.Unlock(system, Data.Locking.LockScope.Root, Data.Locking.LockMode.ViewLock);
                        }
                        else
                        {
                            throw new ConcurrentUsageException(system.GetLockInfo(system.Namespace));
                        }
                    }
                    // The original database is restored only after every system has been counted;
                    // the catch path does not pass through this line.
                    SvcExecutionContext.Current.DataProvider.Database = globalNamespace;
                }
                catch (ConcurrentUsageException)
                {
                    // Null signals that counting was blocked by a lock, as opposed to an empty
                    // list, which means no systems were found.
                    systemsInstanceCountList = null;
                }
            });
            return systemsInstanceCountList;
        }


        /// <summary>
        /// Fetches the application size.
        /// </summary>
        /// <returns></returns>
        public ApplicationLicenseData FetchApplicationSize()
        {
            ApplicationLicenseData applicationsize = new ApplicationLicenseData();
            var features = Domain.GetAppSizeLicenseFeatureNameAndVersion();
            // The result of GetLicenseDetails is cast to ApplicationLicenseDetails, and
            // features[0] and features[1] are passed as its two arguments. A null result leaves
            // both counts at their defaults in the returned object.
            Application.Licensing.ApplicationLicenseDetails licensedata = (Application.Licensing.ApplicationLicenseDetails)PlatformServiceHub.Instance.LicenseManager.GetLicenseDetails(features[0], features[1]);
            if (licensedata != null)
            {
                applicationsize.CurrentInstanceCount = licensedata.CurrentInstanceCount;
                applicationsize.MaximumInstanceCount = licensedata.MaximumInstanceCount;
            }
            return applicationsize;
        }

        /// <summary>
        /// Fetches the automatic backup schedules.
        /// </summary>
        /// <returns>
        /// Returns the automatic backup details
        /// </returns>
        FoundationUtils.Source.Extensibility.AboutDataAccess.AutoBackupDetails IApplicationDetails.FetchAutoBackupDetails()
        {
            List<PeSystem> allSystems = new List<PeSystem>();
            List<BackupSchedule> systemBackups = new List<BackupSchedule>();

            var executionScope = PlatformServiceHub.Instance.CreateNewExecutionContextScope("Global");
            executionScope.ExecuteRequest(new Action(() =>
            {
                // Both lists are read inside the scope; they are mapped to wrapper objects
                // afterwards, outside it.
                allSystems = PeSystem.All.ToList();
                systemBackups = BackupSchedule.AllActiveBackups.ToList();
            }));

            // Each active schedule and each system is copied field by field into the
            // FoundationUtils wrapper types, so callers receive wrappers rather than the persisted
            // objects.
            return new FoundationUtils.Source.Extensibility.AboutDataAccess.AutoBackupDetails
            {
                BackupSchedules = systemBackups.Select(s =>
                new FoundationUtils.Source.Extensibility.AboutDataAccess.BackupScheduleWrapper
                {
                    SystemKey = s.SystemKey,
                    BackupPath = s.BackupPath,
                    BackupTime = s.BackupTime,
                    DayOfWeek = s.DayOfWeek,
                    Description = s.Description,
                    Frequency = s.Frequency,
                    IsBackupEnabled = s.IsBackupEnabled,
                    LastBackup = s.LastBackup,
                    MonthlyBackupDay = s.MonthlyBackupDay,
                    NextBackupRunSchedule = s.NextBackupRunSchedule
                }).ToList(),
                PeSystems = allSystems.Select(s =>
                new FoundationUtils.Source.Extensibility.AboutDataAccess.PeSystemWrapper
                {
                    Identifier = s.Identifier,
                    Key = s.Key
                }).ToList()
            };
        }

        /// <summary>
        /// Updates the backup schedule.
        /// </summary>
        /// <param name="scheduleWrapper">The schedule wrapper.</param>
        /// <param name="peSystemWrapper"></param>
        /// <param name="isNew">if set to <c>true</c> [is new].</param>
        /// <returns></returns>
        string IApplicationDetails.UpdateBackupSchedule(
            FoundationUtils.Source.Extensibility.AboutDataAccess.BackupScheduleWrapper scheduleWrapper, FoundationUtils.Source.Extensibility.AboutDataAccess.PeSystemWrapper peSystemWrapper, bool isNew)
        {
            var selectedpeSystem = peSystemWrapper;
            ISvcExecutionContextScope scope = PlatformServiceHub.Instance.CreateNewExecutionContextScope("Global");
            string saveResult = null;
            BackupSchedule schedule = null;
            scope.ExecuteRequest(new Action(() =>
            {
                // A backup in progress for this system yields OngoingBackupError. The conflict
                // check below can still overwrite that with Conflict, and either result prevents
                // the save.
                if (selectedpeSystem.Key == runningPeSystem)
                {
                    saveResult = "OngoingBackupError";
                }
                var allSystems = PeSystem.All.ToList();
                // Only enabled schedules are considered, so a system whose schedule exists but is
                // disabled is handled as if it had no schedule.
                var systemBackups = BackupSchedule.AllActiveBackups.Where(b => b.IsBackupEnabled).ToList();
                schedule = systemBackups.FirstOrDefault(s => s.SystemKey == selectedpeSystem.Key);
                var peSystem = allSystems.FirstOrDefault(p => p.Key == selectedpeSystem.Key);

                // Conflict is reported when the system has disappeared or its identifier differs
                // from the wrapper's, when the stored next run differs from the wrapper's, or when
                // an edit (isNew false) finds no enabled schedule.
                if (peSystem == null || peSystem.Identifier != selectedpeSystem.Identifier || (schedule != null && schedule.NextBackupRunSchedule != scheduleWrapper.NextBackupRunSchedule) || (!isNew && schedule == null)) //Checking whether the pesystem has been changed or deleted.
                {
                    saveResult = "Conflict";
                }
                if (saveResult == null)
                {
                    // Disabling an existing schedule evicts it and leaves the lambda early.
                    // saveResult stays null, so a change notification is still published for the
                    // evicted schedule.
                    if (schedule != null && !scheduleWrapper.IsBackupEnabled)
                    {
                        schedule.Evict();
                        return;
                    }
                    // When isNew is false and no enabled schedule exists, the conflict check above
                    // has already set saveResult, so schedule is not null here.
                    if (isNew)
                    {
                        // A new schedule replaces whatever enabled schedule was found in the local
                        // variable; the found one is not evicted here.
                        schedule = new BackupSchedule(selectedpeSystem.Key);
                    }
                    schedule.MonthlyBackupDay = scheduleWrapper.MonthlyBackupDay;
                    schedule.Frequency = scheduleWrapper.Frequency;
                    schedule.IsBackupEnabled = scheduleWrapper.IsBackupEnabled;
                    schedule.BackupPath = scheduleWrapper.BackupPath;
                    schedule.BackupTime = scheduleWrapper.BackupTime;
                    schedule.DayOfWeek = scheduleWrapper.DayOfWeek;
                    // The next run is recomputed after all fields have been copied, so it reflects
                    // the new frequency, day and time.
                    schedule.UpdateNextBackupRunSchedule(false, true);
                }
            }));

            // The notification is only sent when the save went through. It runs on a thread-pool
            // task, so the caller gets its result without waiting for the publish.
            if (saveResult == null)
            {
                Task.Run(() => NotifyService(schedule));
            }
            return saveResult;
        }

        private void NotifyService(BackupSchedule schedule)
        {
            // The task opens its own Global scope because the scope used by UpdateBackupSchedule
            // has already finished.
            ISvcExecutionContextScope scope = PlatformServiceHub.Instance.CreateNewExecutionContextScope("Global");
            scope.ExecuteRequest(new Action(() =>
            {
                // Subscribers receive BackupScheduleChanged carrying the system key, with the
                // schedule passed as the message source.
                SvcExecutionContext.Current.ServiceHub.MessageBus.Publish(schedule, new BackupScheduleChanged(schedule.SystemKey));
            }));
        }

        [Subscribe(Source = typeof(PeSystem), Message = typeof(BeforeSystemBackup))]
        public static void HandleBeforeSystemBackup(PeSystem system, BeforeSystemBackup notification)
        {
            // From now until AfterSystemBackup arrives, UpdateBackupSchedule answers
            // OngoingBackupError for this system's key. Only one key is held, so a second
            // BeforeSystemBackup overwrites it.
            runningPeSystem = system.Key;
        }

        [Subscribe(Source = typeof(PeSystem), Message = typeof(AfterSystemBackup))]
        public static void HandleAfterSystemBackup(PeSystem system, AfterSystemBackup notification)
        {
            // Setting the field to 0 clears the marker, no matter which system's backup has just
            // finished.
            runningPeSystem = 0;
        }

    }
}
