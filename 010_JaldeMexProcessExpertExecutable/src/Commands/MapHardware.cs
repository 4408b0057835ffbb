/*
 * Creates hardware mappings on the target executable inside a transaction record. Every skipped
 * item gets its own notification. The transaction's completion state depends on whether any items
 * were skipped. Nothing happens unless the arguments are present and MappingItems has at least one
 * entry.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Executable.Commands.Arguments;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.Executable.Commands
{
	#region Map Hardware

	[DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
	public class MapHardware : StaticTargetCommand
	{
		/// <summary>
		/// The input collection of mapping to create.
		/// </summary>
		[DataMember]
		public HardwareMappingArgs HardwareMappingArgs { get; set; }

		/// <summary>
		/// An empty MappingItems list means no transaction, no notifications and a plain success
		/// result, even if SkippedItems has entries.
		/// </summary>
		public override Result Execute()
		{
			Executable executable = (Executable)Target;

			// The using block disposes the transaction after the completion flag is set. If
			// CreateHardwareMapping throws, neither flag is set before disposal.
			if (null != HardwareMappingArgs && HardwareMappingArgs.MappingItems.Any())
			{
				// Now create a new record in the transaction log.
				using (
					TransactionRecord transaction = new TransactionRecord(
						"Map Hardware",
						executable.EntityFullPath,
						string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Map Hardware", "Executable"),
						executable.EntityType,
						false))
				{
					((Executable)Target).CreateHardwareMapping(HardwareMappingArgs.MappingItems, false);

					//Inform the user that these mappings were skipped.
					if (HardwareMappingArgs.SkippedItems.Any())
					{
						// Example: three items to map and one skipped gives one notification and a
						// transaction completed with warnings.
						foreach (var skippedItem in HardwareMappingArgs.SkippedItems)
						{
							// The message names the skipped item by its ProjectFacet identifier,
							// for example "Mapping creation for Tank1 is skipped."
							NotificationHelper.SendNotification(
								"Create",
								executable.EntityFullPath,
								string.Format(
									CultureInfo.InvariantCulture,
									"Mapping creation for {0} is skipped.",
									skippedItem.ProjectFacet.Identifier),
								executable.EntityType,
								false);
						}

						// Marks the transaction as done but flagged, since some requested mappings
						// were not made.
						transaction.CompleteWithWarnings = true;
					}
					else
					{
						// Without skipped items the transaction is marked fully complete.
						transaction.Complete = true;
					}
				}
			}

			// Success is returned even when items were skipped. The warnings travel only through
			// notifications and the transaction state.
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
