/*
 * Carries the hardware mappings to create and the ones set aside. MapHardware creates mappings
 * from MappingItems and sends one notification per SkippedItems entry. It does this only when
 * MappingItems has at least one entry.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Executable.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Executable.Commands.Arguments
{
	/// <summary>
	/// Arguements for Hardware Mapping Command.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands.Arguments")]
	public class HardwareMappingArgs : CommandTriggerArgs
	{
		/// <summary>
		/// Both lists start empty so a caller can fill them directly. A deserialized instance skips
		/// this constructor and takes its lists from the payload.
		/// </summary>
		public HardwareMappingArgs()
		{
			// Only these entries reach Executable.CreateHardwareMapping.
			MappingItems = new List<MappingItem>();
			// These entries are never created. They only drive notifications and mark the
			// transaction as completed with warnings.
			SkippedItems = new List<MappingItem>();
		}

		/// <summary>
		/// Enumerable collection of mapping items.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
		[DataMember]
		public IList<MappingItem> MappingItems { get; set; }

		/// <summary>
		/// Enumerable collection of mapping items.
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
		[DataMember]
		public IList<MappingItem> SkippedItems { get; set; }
	}
}
