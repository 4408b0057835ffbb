/*
 * Non-generic command that carries a type and an identifier string, the same members as
 * GenerateEquipmentIdentifier under its own contract name.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Name = "ValidateEquipmentIdentifier", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class ValidateEquipmentIdentifier : Command
    {
		private string _type;

		/// <summary>
		/// The wire names Type and Identifier match those of GenerateEquipmentIdentifier, so the
		/// same XML element names appear in both contracts.
		/// </summary>
		[DataMember(Name = "Type")]
		public string Type
		{
			get { return _type; }
			set { _type = value; }
		}
		
		private string _identifier;

		[DataMember(Name = "Identifier")]
		public string Identifier
		{
			get { return _identifier; }
			set { _identifier = value; }
		}
    
    }

}
