namespace JaldeMex.ProcessExpert.Core.Commands
{
    #region Using Directives

    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Locking;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    #endregion

    /// <summary>
    /// Releases entity-scope modification locks on the listed entities.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public class ReleaseExclusiveWriteLockOnFrame : StaticTargetCommand
    {
        #region Properties

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification="Suppression is OK")]
        [DataMember]
        public IList<Entity> Entities
        {
            get;
            set;
        }
        #endregion

        #region Methods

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
        /// Executes the command and returns the result.
        /// </summary>
        ///
        /// <returns>
        /// The outcome of logic executing within the command.
        /// </returns>
        ///
        public override Result Execute()
        {
            // Entities must be set; a null list throws here.
            foreach (var item in this.Entities)
            {
                // An exception on one entity stops the loop, leaving later entities still locked.
                item.ReleaseModificationLock(LockScope.Entity);
            }

            // A default Result is returned without setting IsSuccess.
            return new Result();
        }

        /// <summary>
        /// Initializes this command after the Target/AllTargets has been set. This can
        /// be used to set IsEnabled or set ReasonIfDisabled/ShowReasonForDisability.
        /// </summary>
        ///
        public override void Initialize()
        {
        }
        #endregion
    }
}
