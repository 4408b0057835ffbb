/*
 * A data contract command with no members of its own. It derives from StaticTargetCommandWithArgs,
 * so its input travels through that base type.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System.Runtime.Serialization;
    using System;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Commands", Name="CreateLink")]
    public class CreateLink : StaticTargetCommandWithArgs
    {
        #region Methods
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }
        public override bool CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }
        /// <summary>
        /// Initialize has no setup to do.
        /// </summary>
        public override void Initialize()
        { }
        #endregion
    }
}
