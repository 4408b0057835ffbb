/*
 * Applies hardware mapping updates to the target executable inside a transaction record. Each
 * skipped entry that carries a HardwareMapping gets a notification. The transaction is completed
 * with warnings whenever anything was skipped. With no arguments or no items to update, it only
 * returns success.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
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

namespace JaldeMex.ProcessExpert.Executable.Commands
{
	#region Update Hardware Mapping

	[DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
	public class UpdateHardwareMapping : StaticTargetCommand
	{
		/// <summary>
		/// The input collection of mapping to update.
		/// </summary>
		[DataMember]
		public UpdateHardwareMappingArgs HardwareMappingArgs { get; set; }

		/// <summary>
		/// The nesting rule is suppressed because the skipped-item reporting sits several levels
		/// deep inside the transaction block.
		/// </summary>
		[SuppressMessage(
			"PESRules.PESStyleRules",
			"SE2003:MaxNestedLevel",
			Justification = "Reviewed. Suppression is OK here.")]
		public override Result Execute()
		{
			Executable executable = (Executable)Target;

			// Skipped entries are ignored unless there is at least one item to update.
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
					((Executable)Target).UpdateHardwareMapping(HardwareMappingArgs.MappingItems, false);

					//Inform the user that these mappings were skipped.
					if (HardwareMappingArgs.SkippedItems.Any())
					{
						// Example: two skipped entries, one with a null HardwareMapping, give one
						// notification and still a transaction completed with warnings.
						foreach (var skippedItem in HardwareMappingArgs.SkippedItems)
						{
							// Entries without a HardwareMapping have no facet to name, so they are
							// passed over silently.
							if (null != skippedItem.HardwareMapping)
							{
								NotificationHelper.SendNotification(
									"Update",
									executable.EntityFullPath,
									string.Format(
										CultureInfo.InvariantCulture,
										"Mapping updation for {0} is skipped.",
										skippedItem.HardwareMapping.ProjectFacet.Identifier),
									executable.EntityType,
									false);
							}

						}

						// Set from the count of SkippedItems, not from the number of notifications
						// actually sent.
						transaction.CompleteWithWarnings = true;
					}
					else
					{
						// Reached only when nothing was skipped. If UpdateHardwareMapping throws,
						// neither flag is set.
						transaction.Complete = true;
					}
				}
			}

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
