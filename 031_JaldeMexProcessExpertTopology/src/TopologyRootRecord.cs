/*
 * Saves and restores the topology tree and its Ethernet links. Write stores the domain root's
 * children, then one record per connection point of every Ethernet network, naming the network,
 * the socket's device, that device's root entity and template, and the socket number. Read first
 * re-adds the node entities to the domain root. It then resolves each record back to a network,
 * root entity, device and socket, and reconnects that socket. Records whose network, root entity,
 * device or socket no longer resolves are skipped without error.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Data.Query;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// Stores data related to the topology root entity.
	/// </summary>
	public class TopologyRootRecord : IExternalizable
	{
		/// <summary>
		/// Writes this externalizable to its specified <see cref="IWriter" />.
		/// </summary>
		/// <param name="writer">The writer to write to.</param>
		public void Write(IWriter writer)
		{
			DomainRoot root = DomainRoot.Instance;

			writer.WriteCollectionByType("NodeEntities", root.Children);

			var physicalConnections =
				from network in SvcExecutionContext.Current.DataProvider.All<LogicalEthernetNetwork>()
				from connectionPoint in network.ConnectionPoints
				select new { network, connectionPoint } into holder
				let socket = holder.connectionPoint.CommunicationSocket
				select new PhysicalConnectionRecord
				{
					// Each record identifies the socket indirectly, by device identifier and
					// channel number, so Read can find it again among recreated entities.
					Network = holder.network.Identifier,

					RootEntity = socket.Parent.RootEntity.Identifier,
					RootEntityType = socket.Parent.RootEntity.GetType().FullName,

					Device = socket.Parent.Identifier,
					DeviceTemplateIdentifier = socket.Parent.ReferenceInstance.TemplateIdentifier,

					ChannelNumber = socket.Number
				};

			writer.Write("PhysicalConnections", physicalConnections);
		}

		/// <summary>
		/// Reads this externalizable from its specified <see cref="IReader" />.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		public void Read(IReader reader)
		{
			var rootEntities = reader.ReadCollectionByType<IList<NodeEntity>>("NodeEntities");
			DomainRoot root = DomainRoot.Instance;
			foreach (var e in rootEntities)
			{
				root.AddChild(e);
			}

			// A missing collection becomes an empty list, so no connections are restored.
			var connections = reader.Read<IList<PhysicalConnectionRecord>>("PhysicalConnections")
				?? new List<PhysicalConnectionRecord>();

			// Networks are loaded once here, after the node entities are added, instead of being
			// queried again for every record.
			var existingNetworks = SvcExecutionContext.Current.DataProvider.All<LogicalEthernetNetwork>().ToList();

			foreach (var connection in connections)
			{
				LogicalEthernetNetwork network = existingNetworks.FirstOrDefault(n => n.Identifier == connection.Network);

				TopologyRootEntity rootEntity = DomainRoot.GetTopologyRootEntityBy(
					connection.RootEntity,
					connection.RootEntityType,
					connection.DeviceTemplateIdentifier);

				if (rootEntity != null)
				{
					var device = rootEntity.GetEquipment(connection.Device) as Device;

					if (network != null && device != null)
					{
						CommunicationSocket socket = device.BuiltInCommunicationSockets
							.FirstOrDefault(_ => _.Number == connection.ChannelNumber);

						if (socket != null)
						{
							// For an EthernetSocket, a "0." address is rejected only once a
							// connection point exists, so it is replaced here before connecting.
							if (socket.Address.StartsWith("0.", StringComparison.OrdinalIgnoreCase))
							{
								socket.Address = String.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}.{3}", 127, 0, 0, 1);
							}
							
							network.CreatePhysicalConnection(socket);
						}
					}
				}
			}
		}
	}
}
