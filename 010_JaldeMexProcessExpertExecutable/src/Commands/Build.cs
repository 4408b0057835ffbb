/*
 * Builds the target executable and records the outcome on it. ExecuteResult locks the executable
 * and its parent's target project, calls Build, and sets the executable's validity from the
 * returned result. A BuildException marks the executable as having an error before being rethrown.
 * An AbortException triggers cleanup of generated files on Lite installs before being rethrown.
 * CanExecute asks the target whether it can build and keeps the reason it gives, and Notification
 * builds its title and text from DisplayName, which Initialize sets.
 */
namespace JaldeMex.ProcessExpert.Executable.Commands
{
    using System;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Branding;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;

    /// <summary>
    /// Build Command
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
    public class Build : Command
    {
        /// <summary>
        /// Sends notification of build operation.
        /// </summary>
        protected override TransientNotification Notification
        {
            get
            {
                // With DisplayName "Build" and a NotificationEntity of "X", the message text
                // becomes "Build X".
                var entity = (INotifier)Target;
                string operationName = (Target as Executable).NotificationEntity;
                return new TransientNotification(DisplayName, entity.EntityFullPath, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", DisplayName, operationName), entity.EntityType, true);
            }
        }

        /// <summary>
        /// Execute Result
        /// </summary>
        /// <returns>Result</returns>
        protected override Result ExecuteResult()
        {
            var executable = Target as Executable;
            var result = new BuildResult();
            try
            {
                // Both locks are taken before Build runs, so if either lock call throws, no build
                // happens and the validity status is left unchanged.
                executable.LockForModification(executable.Identifier);
                executable.Parent.TargetProject.LockForModification(executable.Parent.TargetProject.Identifier);

                result = executable.Build();
                executable.SetValidityStatus(result);
            }
            catch (BuildException)
            {
                // The error validity is recorded before rethrowing, so the executable shows the
                // failure even though the caller only sees the exception.
                executable.SetErrorValidity();
                throw;
            }
            catch (AbortException)
            {
                // Cleanup of generated files happens only on Lite installations; other products
                // keep the generated files after an abort.
                if (BrandingResourceMapper.IsInstalledProductLite)
                {
                    executable?.CleanupGeneratedFilesOnAbort();
                }
                throw;
            }

            return result;
        }

        /// <summary>
        /// Indicates whether or not a command can execute
        /// </summary>
        /// <returns>Boolean that indicates whether or not command can execute</returns>
        public override bool CanExecute()
        {
            var canBuild = ((IBuildable)Target).CanBuild(out string reasonIfDisabled);
            // The reason is stored whether or not building is allowed.
            ReasonIfDisabled = reasonIfDisabled;
            return canBuild;
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            DisplayName = "Build";
        }
    }
}
