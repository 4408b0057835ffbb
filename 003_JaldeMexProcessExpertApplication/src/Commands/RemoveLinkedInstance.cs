/*
 * Serializable command derived from StaticTargetCommandWithArgs under the data contract name
 * RemoveLinkedInstance; it adds no members, so its serialized form is the base class's.
 */
using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    [DataContract(Name = "RemoveLinkedInstance", Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class RemoveLinkedInstance : StaticTargetCommandWithArgs
    {
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }

        public override bool CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }

        /// <summary>
        /// Empty body with no base call, so initializing this command does nothing.
        /// </summary>
        public override void Initialize()
        {
            
        }
    }
}
