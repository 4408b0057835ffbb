/*
 * Deletes named backup data files from the target project one at a time and reduces the outcomes
 * to one audit status. A notification opens the operation, and each file is attempted on its own.
 * Lock failures end the command only when a single file was requested.
 */
namespace JaldeMex.ProcessExpert.Project.Commands
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Enums;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.FoundationUtils;

    /// <summary>
    /// Removes backup data files of a project.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project.Commands")]
    
    public class RemoveBackupFiles : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the file names.
        /// </summary>
        /// <value>The file names.</value>
        [DataMember]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<string> FileNames { get; set; }

        #region Overriden Methods

        /// <summary>
        /// Executes the specified project.
        /// </summary>
        public override Result Execute()
        {
            // The target must be a Project; the cast throws otherwise.
            Project project = (Project)this.Target;

            string operationId = string.Format(
                        CultureInfo.InvariantCulture,
                    "{0} {1}",
                    GlobalConstants.Delete,
                        "Data Backup Files");
            // A single file shows the project's path; more than one file, or none, shows "Multiple
            // Entities".
            NotificationHelper.SendNotification(GlobalConstants.Delete, (FileNames.Count == 1) ? project.EntityFullPath : "Multiple Entities", operationId, project.EntityType, false);
            SvcExecutionContext.Current.AuditProvider.Progress(ObjectStateResource.InProgress);

            // These two flags record whether any removal succeeded and whether any failed; they
            // are combined after the loop.
            bool success = false;
            bool fail = false;

            foreach (string fileName in FileNames)
            {
                try
                {
                    if (project.RemoveBackupData(fileName))
                    {
                        success = true;
                    }
                    else if (!fail)
                    {
                        fail = true;
                    }
                }
                catch (ConcurrentUsageException)
                {
                    if (!fail)
                    {
                        fail = true;
                    }

                    // With one file, the lock failure is audited as unsuccessful and rethrown;
                    // with several files, it counts as a failure and the loop moves on to the next
                    // file.
                    if (FileNames.Count == 1)
                    {
                        SvcExecutionContext.Current.AuditProvider.Failed(ObjectStateResource.NotSuccessful);
                        throw;
                    }
                }
            }

            // For example, with three files where two are removed and one is refused, both flags
            // are set, so the audit records completed-with-warnings.
            bool isSuccess = (fail & success);

            if (isSuccess)
            {
                SvcExecutionContext.Current.AuditProvider.Warning(ObjectStateResource.CompletedWithWarnings);
                return new Result { IsSuccess = true };
            }
            else
            {
                // When every attempt failed, the audit records not successful, yet the returned
                // result still reports IsSuccess true.
                if (fail)
                {
                    SvcExecutionContext.Current.AuditProvider.Failed(ObjectStateResource.NotSuccessful);
                    return new Result { IsSuccess = true };
                }

                if (success)
                {
                    SvcExecutionContext.Current.AuditProvider.Success(ObjectStateResource.Completed);
                }
            }

            // An empty list sets neither flag, so no final audit status is written.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns>Returns <c>true</c> if this instance can execute, otherwise <c>false</c>.</returns>
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        public override void Initialize()
        {
        }

        #endregion Overriden Methods
    }
}
