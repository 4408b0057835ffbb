/*
 * Defines an abstract data-contract base type whose only serialized member is a free-text
 * description; concrete subclasses supply any further data.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.ExecutableBaseContract
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.ExecutableBaseContract")]
	public abstract class BackupEngineDataInfo
	{
		[DataMember]
		public string Description
		{
			get; set;
		}
	}
}
