/*
 * Declares an abstract serializable command base on StaticTargetCommand that adds no data members.
 * Subclasses inherit its Execute, CanExecute and Initialize overrides unless they replace them.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Core.Commands
{
    /// <summary>
    /// The serializer writes this contract name and namespace, so changing them stops peers that
    /// use the old names from matching this type.
    /// </summary>
    [DataContract(Name = "Command", Namespace = "JaldeMex.ProcessExpert.Core.Commands")]
    public abstract class Command : 
        StaticTargetCommand
    {
        public override Result Execute()
        {
            throw new NotImplementedException("Not implemented");
        }

        public override bool CanExecute()
        {
            throw new NotImplementedException("Not implemented");
        }

        public override void Initialize()
        {
        }
    }
}
