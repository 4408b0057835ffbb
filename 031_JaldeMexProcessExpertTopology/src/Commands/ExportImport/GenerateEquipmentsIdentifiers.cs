/*
 * Batch form of identifier generation: passes a list of types and a list of identifiers to
 * DomainRoot and returns the list of generated identifiers it produces.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class GenerateEquipmentsIdentifiers : Command<List<string>>
    {
        [DataMember]
        public List<string> Type { get; set; }

        [DataMember]
        public List<string> Identifier { get; set; }

        public override List<string> Handle()
        {
            return DomainRoot.GenerateEquipmentsIdentifiers(Type, Identifier);
        }
    }
}
