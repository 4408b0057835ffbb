/*
 * Command, generic over string, that carries a type and an identifier string.
 * ValidateEquipmentIdentifier has the same two members but derives from the non-generic Command.
 */
using System;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Name = "GenerateEquipmentIdentifier", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class GenerateEquipmentIdentifier : Command<string>
    {
		private string _type;

		/// <summary>
		/// Either string is null when its element is missing from the payload, because
		/// deserialization runs no constructor.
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
