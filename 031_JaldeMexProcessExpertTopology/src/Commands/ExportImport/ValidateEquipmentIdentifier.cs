/*
 * Checks an equipment identifier for a type through DomainRoot and reports the verdict as a
 * Result.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class ValidateEquipmentIdentifier : Command
    {
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string Identifier { get; set; }

        protected override Result ExecuteResult()
        {
            string reason;
            // The out reason becomes ReasonForFailure and the boolean becomes IsSuccess, so both
            // come straight from DomainRoot.
            bool isSuccess = DomainRoot.ValidateEquipmentIdentifier(Type, Identifier, out reason);
            
            return new Result() { IsSuccess = isSuccess, ReasonForFailure = reason };
        }
    }
}
