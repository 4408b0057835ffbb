#region Directives
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.VmEssentials.Commands;
#endregion

namespace JaldeMex.ProcessExpert.Repository.VmCommands
{
	/// <summary>
	/// Result of executing the <see cref="ExportAction"/> action.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Repository.VmCommands")]
	public class ExportResult : ToolCommandResultBase
	{
		/// <summary>
		/// Gets/sets the server file path.
		/// </summary>
		[DataMember]
		public String ServerFilepath { get; set; }
	}
}
