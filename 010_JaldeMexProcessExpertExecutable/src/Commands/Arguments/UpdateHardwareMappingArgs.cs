/*
 * Carries the hardware mappings to update and the ones set aside. UpdateHardwareMapping applies
 * MappingItems and reports each skipped entry that has a HardwareMapping. Skipped entries are only
 * considered when MappingItems is non-empty.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Executable.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Executable.Commands.Arguments
{
	/// <summary>
	/// Arguements for Update Hardware Mapping Command.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands.Arguments")]
	public class UpdateHardwareMappingArgs : CommandTriggerArgs
	{
		/// <summary>
		/// Starts both lists empty for callers that build the object in code. Deserialization skips
		/// this constructor, so the lists then come from the payload.
		/// </summary>
		public UpdateHardwareMappingArgs()
		{
			// The whole list is passed to Executable.UpdateHardwareMapping in one call.
			MappingItems = new List<UpdateMappingItem>();
			// An entry here whose HardwareMapping is null is not reported, but it still makes the
			// transaction complete with warnings.
			SkippedItems = new List<UpdateMappingItem>();
		}

		/// <summary>
		/// Enumerable collection of mapping items.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
		[DataMember]
		public IList<UpdateMappingItem> MappingItems { get; set; }

		/// <summary>
		/// Enumerable collection of mapping items.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
		[DataMember]
		public IList<UpdateMappingItem> SkippedItems { get; set; }
	}
}
