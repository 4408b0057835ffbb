using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Topology.Transient;


namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	/// Uses to hold Modbus TCP client configuration.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
	[Persistible]
	public class MbTcpClientConfiguration : ClientLogicalConfiguration
	{
		/// <summary>
		/// The list of IO scanner mappings configured on the client.
		/// </summary>
		[Persistent][DataMember(Name = "IoScannerItems")]
		References<IoScannerBlock> ioScannerItems;
		
		/// <summary>
		/// The list of IO scanner mappings configured on the client.
		/// </summary>
		[Persistent][ExposeAsReadOnly]
		public IList<IoScannerBlock> IoScannerItems
		{
			get
			{      
				// A read-only wrapper makes callers go through Add and Remove rather than editing
				// the list directly.
				return new ReadOnlyCollection<IoScannerBlock>(ioScannerItems);
			}
			private set
			{
				// Any assignment wraps the given list in a new References owned by this entity
				// under the IoScannerItems name.
				if (ioScannerItems != value) { IList<IoScannerBlock> oldValue = ioScannerItems; ioScannerItems = new References<IoScannerBlock>(value, this, "IoScannerItems", false); OnModified("IoScannerItems", value, oldValue, true); }
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MbTcpClientConfiguration" /> class.
		/// </summary>
		/// <param name="target">The target.</param>
		public MbTcpClientConfiguration(PhysicalResource target)
			: base(target)
		{
			IoScannerItems = new List<IoScannerBlock>();
		}

		/// <summary>
		/// Adds an item to the list of IoScannerItems.
		/// </summary>
		/// <param name="ioScannerItem">The new IoScanner Item.</param>
		public virtual void AddIoScannerItem(IoScannerBlock ioScannerItem)
		{
			ioScannerItems.Add(ioScannerItem);
		}

		/// <summary>
		/// Removes an item from the list of IoScannerItems.
		/// </summary>
		/// <param name="ioScannerItem">The IoScanner Item to remove.</param>
		public virtual void RemoveIoScannerItem(IoScannerBlock ioScannerItem)
		{
			// Both the configuration and the block are locked before removal; the block is evicted
			// only after it leaves the list.
			this.LockForModification(Utils.GetIdentifier(this));
			ioScannerItem.LockForDeletion(Utils.GetIdentifier(ioScannerItem), true);
			ioScannerItems.Remove(ioScannerItem);
			ioScannerItem.Evict();
		}

		/// <summary>
		/// Force the eviction of this entity for the current executing context.
		/// </summary>
		public override void Evict()
		{
			// Child blocks are evicted and the list emptied before the entity itself, so no
			// evicted block stays referenced.
			foreach (IoScannerBlock b in ioScannerItems)
			{
				b.Evict();
			}

			ioScannerItems.Clear();

			base.Evict();
		}

		/// <summary>
		/// Determines whether this instance is empty.
		/// </summary>
		/// <param name="mappingInfo">The mapping info.</param>
		/// <returns><c>true</c> if empty; <c>false</c> otherwise.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
		public override bool IsEmpty(CommunicationMappingInfo mappingInfo = null)
		{
			if (mappingInfo != null)
			{
				// With mapping info, empty means no client block is sourced from that server
				// configuration; other blocks are ignored.
				return this.ioScannerItems.OfType<ClientIoScannerBlock>().All(io => io.Source.Owner != mappingInfo.ServerConfig);
			}

			return !this.ioScannerItems.Any();
		}

        /// <summary>
        /// Updates the io scanner block.
        /// </summary>
        /// <param name="clientIoScannerBlock">The client io scanner block.</param>
        public virtual void UpdateIoScannerBlock(ClientIoScannerBlock clientIoScannerBlock)
        {
            // Client blocks mirror their server source; every field listed is overwritten, and the
            // source must not be null.
            ServerIoScannerBlock serverIoScannerBlock = clientIoScannerBlock.Source;
            clientIoScannerBlock.DeviceId = serverIoScannerBlock.DeviceId;
            clientIoScannerBlock.DeviceAddress = serverIoScannerBlock.DeviceAddress;
            clientIoScannerBlock.ServiceType = serverIoScannerBlock.ServiceType;
            clientIoScannerBlock.ReadAddresses = serverIoScannerBlock.ReadAddresses;
            clientIoScannerBlock.WriteAddresses = serverIoScannerBlock.WriteAddresses;
            clientIoScannerBlock.ReadSizes = serverIoScannerBlock.ReadSizes;
            clientIoScannerBlock.WriteSizes = serverIoScannerBlock.WriteSizes;
            clientIoScannerBlock.TotalReadSize = serverIoScannerBlock.TotalReadSize;
            clientIoScannerBlock.TotalWriteSize = serverIoScannerBlock.TotalWriteSize;
            clientIoScannerBlock.IdentifyByDeviceName = serverIoScannerBlock.IdentifyByDeviceName;
            clientIoScannerBlock.MacAddress = serverIoScannerBlock.MacAddress;
            clientIoScannerBlock.EnableDHCP = serverIoScannerBlock.EnableDHCP;
            clientIoScannerBlock.DtmDeviceName = serverIoScannerBlock.DtmDeviceName;
        }

		/// <summary>
		/// Reads this externalizable from its specified <see cref="IReader" />.
		/// </summary>
		/// <param name="reader">The reader to read from.</param>
		public override void Read(IReader reader)
	    {
	        // The list is reset before base.Read so no previous blocks survive a re-read.
	        IoScannerItems = new List<IoScannerBlock>();
	        base.Read(reader);
	        IoScannerItems = reader.ReadCollection<IoScannerBlock>(Entity.NameOf(() => IoScannerItems));
			// Read blocks get this configuration set as owner, since ownership is not restored
			// from the stream.
			ioScannerItems.ForEach(element=>element.Owner=this);
	    }

		/// <summary>
		/// Writes this externalizable to its specified <see cref="IWriter" />.
		/// </summary>
		/// <param name="writer">The writer to write to.</param>
		public override void Write(IWriter writer)
		{
			base.Write(writer);
			writer.Write(Entity.NameOf(() => IoScannerItems), ioScannerItems);
		}
	}
}
