/*
 * Asks DomainRoot to generate an equipment identifier from a type and a proposed identifier, and
 * returns the generated string to the caller.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class GenerateEquipmentIdentifier : Command<string>
    {
        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string Identifier { get; set; }

        public override string Handle()
        {
            return DomainRoot.GenerateEquipmentIdentifier(Type, Identifier);
        }
    }
}
