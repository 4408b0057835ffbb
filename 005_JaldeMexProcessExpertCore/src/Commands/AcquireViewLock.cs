namespace JaldeMex.ProcessExpert.Core.Commands
{
    #region Using Directives

    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;
    using JaldeMex.ProcessExpert.Data.Locking;
    #endregion

    /// <summary>
    /// Provides a mechanism to lock an object in viewing mode.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class AcquireViewLock : StaticTargetCommand
    {
        #region Properties

        /// <summary>
        /// Gets or sets the purpose of acquiring the viewer lock.
        /// This information is logged by the locking manager.
        /// </summary>
        ///
        /// <value>
        /// The purpose.
        /// </value>
        ///
        [DataMember]
        public string Purpose
        {
            get;
            set;
        }

        #endregion Properties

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
            // The target must be the entity id as a string; any other type becomes null.
            string entityId = (this.Target as string);

            if (string.IsNullOrWhiteSpace(entityId))
            {
                return new Result
                {
                    IsSuccess = false,
                    ReasonForFailure = "Command Target is null"
                };
            }

            // Without a purpose, the login id of the session user is logged instead.
            string purpose = string.IsNullOrWhiteSpace(this.Purpose) ? SvcExecutionContext.Current.Info.Session.User.LoginId : this.Purpose;

            var locked = SvcExecutionContext.Current.LockProvider.Lock(entityId, LockScope.Entity, LockMode.Viewing, LockType.System, purpose, true);

            if (!locked)
            {
                // Failure to lock throws rather than returning an unsuccessful result.
                throw new ConcurrentUsageException(entityId.GetLockInfo(entityId));
            }

            // Lock is called a second time for the same entity and mode, and its outcome is what
            // gets reported.
            return new Result
            {
                IsSuccess = SvcExecutionContext.Current.LockProvider.Lock(entityId, LockScope.Entity, LockMode.Viewing, LockType.System, purpose, true)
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
        }

        #endregion Methods
    }
}
