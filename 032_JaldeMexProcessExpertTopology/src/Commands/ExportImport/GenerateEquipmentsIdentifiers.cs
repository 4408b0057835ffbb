/*
 * List form of GenerateEquipmentIdentifier: type and identifier are each a list of strings, and
 * the command is generic over List<string>.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands.ExportImport
{
    [DataContract(Name = "GenerateEquipmentsIdentifiers", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.ExportImport")]
    public class GenerateEquipmentsIdentifiers : Command<List<string>>
    {
		private List<string> _type;

		/// <summary>
		/// The two lists are separate members; nothing in this class relates their lengths or
		/// positions, and each is null if not sent.
		/// </summary>
		[DataMember(Name = "Type")]
		public List<string> Type
		{
			get { return _type; }
			set { _type = value; }
		}
		
		private List<string> _identifier;

		[DataMember(Name = "Identifier")]
		public List<string> Identifier
		{
			get { return _identifier; }
			set { _identifier = value; }
		}

    }
}
