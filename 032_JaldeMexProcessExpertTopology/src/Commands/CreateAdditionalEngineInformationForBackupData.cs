/*
 * User command with no data members of its own; only its contract name identifies it on the wire,
 * and its Initialize override is empty.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Name = "CreateAdditionalEngineInformationForBackupData", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class CreateAdditionalEngineInformationForBackupData : UserCommand
    {
        public override void Initialize()
        {
        }
    }
}
