/*
 * Deletes a set of hardware mappings from the target executable. Work happens only when the list
 * is non-null and has at least one entry. Success is returned in every case where the delete does
 * not throw.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Executable.Commands.Arguments;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Executable.Transient;

namespace JaldeMex.ProcessExpert.Executable.Commands
{
	#region Delete Hardware Mapping

	/// <summary>
	/// The command can always execute, and Initialize sets no display name.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
	public class DeleteHardwareMapping : StaticTargetCommand
	{
		/// <summary>
		/// A collection of hardware mappings to be deleted. 
		/// </summary>
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "DataMember needs public setter")]
		[DataMember]
		public System.Collections.Generic.IList<HardwareMapping> HardwareMappings { get; set; }

		/// <summary>
		/// Unlike MapHardware and UpdateHardwareMapping, no transaction record is opened around the
		/// delete.
		/// </summary>
		public override Result Execute()
		{
			// A null or empty list is a no-op rather than an error. For example, an empty list
			// returns success without calling the executable.
			if (null != this.HardwareMappings && this.HardwareMappings.Any())
			{
				((Executable)Target).DeleteHardwareMapping(this.HardwareMappings);
			}

			// Success is reported whether or not anything was deleted.
			return new Result()
			{
				IsSuccess = true,
			};
		}

		public override bool CanExecute()
		{
			return true;
		}

		public override void Initialize()
		{
		}
	}

	#endregion
}
