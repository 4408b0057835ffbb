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
    /// Provides a command to set the ViewFrameLock (Entity scope + Viewing mode) on the list of targets.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class MultitargetSetViewFrameLock : StaticMultitargetCommand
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
            // Each entry must be a Tuple of target and purpose, or the loop cast throws.
            foreach (Tuple<object, string> target in (List<object>)this.AllTargets)
            {
                // A blank purpose falls back to "viewing".
                var purpose = string.IsNullOrWhiteSpace(target.Item2) ? "viewing" : target.Item2;

                // The result of Lock is ignored, so IsSuccess stays true even when a lock is
                // refused.
                SvcExecutionContext.Current.LockProvider.Lock(target.Item1, LockScope.Entity, LockMode.Viewing, LockType.System, purpose, true);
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
            this.DisplayName = "Set ViewFrameLock";
        }
        #endregion Methods
    }
}
