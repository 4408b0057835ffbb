namespace JaldeMex.ProcessExpert.Templatization.Commands
{
    using System;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
    using JaldeMex.ProcessExpert.FoundationEssentials.Services;

    /// <summary>
    /// A command to request an exclusive lock on the Root for performing offline security changes.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
    public class AcquireTemplateLockForOfflineSecurityChange
        : StaticTargetCommand
    {
        /// <summary>
        /// GUID for the client making the request. This will be used to identify offline security 
        /// change manager instances for future actions.
        /// </summary>
        [DataMember]
        public Guid ClientGuid { get; set; }

        #region Protected Methods
        /// <summary>
        /// Checks if the command can be executed with the current information.
        /// </summary>
        /// <returns>True, if the command can be executed.</returns>
        public override bool CanExecute()
        {
            // Only the Root can be locked by this command; any other target is refused.
            return this.Target is Root;
        }

        /// <summary>
        /// Initializes the command.
        /// </summary>
        public override void Initialize()
        {
            // Execute does not need initialization.
        }

        /// <summary>
        /// Globally locks the root for offline security changes.
        /// </summary>
        /// <returns>Success.</returns>
        public override Result Execute()
        {
            // The client GUID is passed with the request so that later actions can be tied to the
            // same client.
            Domain.AcquireExclusiveRootAccessForOfflineSecurityChange((Root)Target, this.ClientGuid);            
            return new Result { IsSuccess = true };
        }
        #endregion
    }
}
