/*
 * Maps a service to an engine on the target executable inside a transaction record. When the
 * engine is a StationNode, the executable first stores the target service handler key. The
 * transaction is marked complete only after the mapping call returns.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Executable.Commands
{
	#region Map Service.

	[DataContract(Namespace = "JaldeMex.ProcessExpert.Executable.Commands")]
	public class MapService : StaticTargetCommand
	{
		[DataMember]
		public IEngine Engine { get; set; }

		[DataMember]
		public PeService Service { get; set; }

		/// <summary>
		/// Collect service handler key for client.
		/// </summary>
		[DataMember]
		public long TargetServiceHandlerKey { get; set; }
		
		/// <summary>
		/// If CreateServiceMapping throws, the transaction is disposed without Complete set and the
		/// exception propagates.
		/// </summary>
		public override Result Execute()
		{
			Executable executable = (Executable)Target;

			using (TransactionRecord transaction = new TransactionRecord(
				"Create",
				executable.EntityFullPath,
				string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Map Service", "Executable"),
				executable.EntityType,
				false))
            {
                // Engines of other types leave MappedServiceHandlerKey unchanged.
                if (Engine is StationNode)
                {
                    // Assigned before CreateServiceMapping runs, so the executable already holds
                    // the key during that call.
                    executable.MappedServiceHandlerKey = TargetServiceHandlerKey;
                }

                executable.CreateServiceMapping(Service, Engine);
				transaction.Complete = true;

				// Returning inside the using block still disposes the transaction first.
				return new Result() { IsSuccess = true };
			}
		}

		public override bool CanExecute()
		{
			return true;
		}

		public override void Initialize()
		{
			this.DisplayName = "Map Service";
		}
	}
	#endregion
}
