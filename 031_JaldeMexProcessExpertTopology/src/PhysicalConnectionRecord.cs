using System.Linq;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data.Query;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;


namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// This class stores the elements of an Ethernet connection between two sockets.
	/// </summary>
	public class PhysicalConnectionRecord : IExternalizable
	{
		/// <summary>
		/// The Ethernet network identifier as obtained through LogicalEthernetNetwork.Identifier.
		/// </summary>
		public string Network { get; set; }

		/// <summary>
		/// The identifier of the root topology entity owning the device as obtained using NodeEntity.RootEntity.
		/// </summary>
		public string RootEntity { get; set; }

		/// <summary>
		/// The type full name of the root entity of the device.
		/// </summary>
		public string RootEntityType { get; set; }

		/// <summary>
		/// The device identifier as obtained through Device.Identifier.
		/// </summary>
		public string Device { get; set; }

		/// <summary>
		/// The identifier of the template instantiated for the device.
		/// </summary>
		public string DeviceTemplateIdentifier { get; set; }

		/// <summary>
		/// The channel number of the device.
		/// </summary>
		public int ChannelNumber { get; set; }

		/// <summary>
		/// Writes this externalizable to its specified <see cref="IWriter" />.
		/// </summary>
		/// <param name="writer">The writer to write to.</param>
		public void Write(IWriter writer)
		{
			// Attribute names must match those in Read exactly, since records are matched by name
			// on re-import.
			writer.WriteAttribute("Network", Network);

			writer.WriteAttribute("RootEntity", RootEntity);
			writer.WriteAttribute("RootEntityType", RootEntityType);

			writer.WriteAttribute("Device", Device);
			writer.WriteAttribute("DeviceTemplateIdentifier", DeviceTemplateIdentifier);
			writer.WriteAttribute("ChannelNumber", ChannelNumber);
		}

		/// <summary>
		/// Reads this externalizable from its specified <see cref="IReader" />.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		public void Read(IReader reader)
		{
			Network = reader.ReadAttribute<string>("Network");

			RootEntity = reader.ReadAttribute<string>("RootEntity");
			RootEntityType = reader.ReadAttribute<string>("RootEntityType");

			Device = reader.ReadAttribute<string>("Device");
			DeviceTemplateIdentifier = reader.ReadAttribute<string>("DeviceTemplateIdentifier");
			// ChannelNumber is matched against a socket Number on the device to pick the socket to
			// reconnect.
			ChannelNumber = reader.ReadAttribute<int>("ChannelNumber");
		}
	}
}
