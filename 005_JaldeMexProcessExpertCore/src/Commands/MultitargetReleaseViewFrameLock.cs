namespace JaldeMex.ProcessExpert.Core.Commands
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Data.Locking;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    #endregion

    /// <summary>
    /// Provides a command to release the ViewFrameLock (Entity scope + Viewing mode) on the list of targets.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class MultitargetReleaseViewFrameLock : StaticMultitargetCommand
    {
        #region Methods

        /// <summary>
        /// Executes the command and returns the result.
        /// </summary>
        ///
        /// <returns>
        /// The outcome of logic executing within the command.
        /// </returns>
        ///
        public override Result Execute()
        {
            // AllTargets must be a List<object>; null throws here.
            foreach (var target in (List<Object>)this.AllTargets)
            {
                // Releases only the entity-scope viewing lock on each target, not any write lock.
                SvcExecutionContext.Current.LockProvider.Unlock(target, LockScope.Entity, LockMode.Viewing);
            }

            return new Result
            {
                IsSuccess = true
            };
        }

        /// <summary>
        /// Determines whether the command can be executed.
        /// </summary>
        ///
        /// <returns>
        /// true if the command can be executed
        /// </returns>
        ///
        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Initializes this command after the Target/AllTargets has been set. This can
        /// be used to set IsEnabled or set ReasonIfDisabled/ShowReasonForDisability.
        /// </summary>
        ///
        public override void Initialize()
        {
            this.DisplayName = "release ViewFrameLock";
        }
        #endregion Methods
    }
}
