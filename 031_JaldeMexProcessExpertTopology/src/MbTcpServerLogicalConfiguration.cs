/*
 * Keeps the list of I/O scanner blocks that belong to one Modbus TCP server configuration. Blocks
 * are added and removed through virtual methods. Removing a block, or evicting the whole
 * configuration, also evicts the blocks. ApplyTemplate brings the list in line with the enabled
 * IOScanner elements of the target's parent reference instance. Read restores each block's Owner
 * link after loading.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.Attribute;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.FoundationUtils;
    using JaldeMex.ProcessExpert.Templatization.Constituents;

    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class MbTcpServerLogicalConfiguration : ServerLogicalConfiguration
    {
        [Persistent]
        [DataMember(Name = "IoScannerItems")]
        private References<IoScannerBlock> ioScannerItems;

        public MbTcpServerLogicalConfiguration(PhysicalResource target) : base(target)
        {
            this.IoScannerItems = new List<IoScannerBlock>();
        }

        [Persistent]
        [ExposeAsReadOnly]
        public IList<IoScannerBlock> IoScannerItems
        {
            get
            {
                // Every get returns a new read-only wrapper, so changes go through
                // AddIoScannerItem and RemoveIoScannerItem.
                return new ReadOnlyCollection<IoScannerBlock>(this.ioScannerItems);
            }

            private set
            {
                if (!ReferenceEquals(this.ioScannerItems, value))
                {
                    IList<IoScannerBlock> oldValue = this.ioScannerItems;
                    this.ioScannerItems = new References<IoScannerBlock>(value, this, nameof(IoScannerItems));
                    this.OnModified(nameof(IoScannerItems), value, oldValue);
                }
            }
        }

        public virtual void AddIoScannerItem(IoScannerBlock ioScannerItem)
        {
            this.ioScannerItems.Add(ioScannerItem);
        }

        public virtual void RemoveIoScannerItem(IoScannerBlock ioScannerItem)
        {
            this.ioScannerItems.Remove(ioScannerItem);
            // The removed block is evicted as well.
            ioScannerItem.Evict();
        }

        public override void Evict()
        {
            // Each block is evicted before the list is cleared and the base eviction runs.
            foreach (IoScannerBlock item in this.ioScannerItems)
            {
                item.Evict();
            }

            if (this.ioScannerItems.Any())
            {
                this.ioScannerItems.Clear();
            }

            base.Evict();
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
        public override bool IsEmpty(Transient.CommunicationMappingInfo mappingInfo = null)
        {
            // With a request, the result is true when no ServerIoScannerBlock is owned by the
            // request's ServerConfig, and other block types are ignored. Without a request, it is
            // true only when the list is empty.
            if (mappingInfo != null)
            {
                return this.ioScannerItems.OfType<ServerIoScannerBlock>().All(io => io.Owner != mappingInfo.ServerConfig);
            }

            return !this.ioScannerItems.Any();
        }
        
        public override void ApplyTemplate()
        {
            var parsedScanners = new HashSet<ServerIoScannerBlock>();

            // Each enabled IOScanner element reuses the block already tied to it or gets a new
            // one. Every such block is refreshed by Update and recorded.
            foreach (var element in Target.Parent.ReferenceInstance.Elements.Where(elem => elem.IsEnabled && elem.TemplateType == typeof(IOScanner).FullName))
            {
                ServerIoScannerBlock scanner = ioScannerItems.OfType<ServerIoScannerBlock>().FirstOrDefault(scannerInfo => scannerInfo.IoScannerElement == element);

                if (scanner == null)
                {
                    scanner = new ServerIoScannerBlock(this, element);
                    ioScannerItems.Add(scanner);
                }

                scanner.Update();
                parsedScanners.Add(scanner);
            }

            // Blocks not recorded above are removed and evicted, and because only
            // ServerIoScannerBlock instances are recorded, other block types are removed too. For
            // example, with enabled scanners A and B and blocks for A and C, A is refreshed, B is
            // created and C is evicted.
            foreach (IoScannerBlock scannerItem in ioScannerItems.Reverse().Where(scannerItem => !parsedScanners.Contains(scannerItem)))
            {
                ioScannerItems.Remove(scannerItem);
                scannerItem.Evict();
            }
        }

        public override void Read(IReader reader)
        {
            // An empty list is set first, then replaced by the collection read under the
            // IoScannerItems name.
            this.IoScannerItems = new List<IoScannerBlock>();

            base.Read(reader);
            this.IoScannerItems = reader.ReadCollection<IoScannerBlock>(NameOf(() => this.IoScannerItems));
            // Owner is reassigned on each block after loading.
            this.ioScannerItems.ForEach(element => element.Owner = this);
        }

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write<IList<IoScannerBlock>>(NameOf(() => this.IoScannerItems), this.ioScannerItems);
        }
    }
}
