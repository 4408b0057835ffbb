/*
 * Declares a serializable command on the StaticTargetCommand base. It is registered under its own
 * data-contract name and namespace. Initialize has an empty body, so preparing the command changes
 * no state.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Callenix.Topology.Commands
{
    /// <summary>
    /// Serialized data matches on these Name and Namespace strings rather than on the class name.
    /// Editing them stops existing payloads from binding to this type.
    /// </summary>
    [DataContract(Name = "GetCitectActiveProject", Namespace = "JaldeMex.ProcessExpert.Callenix.Topology.Commands")]
    public class GetCitectActiveProject : StaticTargetCommand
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
