using System.Linq;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
   /// <summary>
   /// Represents the mapping info for MB TCP.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
   public class MbTcpMappingInfo : CommunicationMappingInfo
   {
      /// <summary>
      /// Gets or sets the MB TCP client I/O scanner key.
      /// </summary>
      /// <value>The MB TCP client I/O scanner key.</value>
      [DataMember]
      public long ClientIoScannerKey { get; set; }

      /// <summary>
      /// Gets or sets the read description.
      /// </summary>
      /// <value>The read description.</value>
      [DataMember]
      public string ReadDescription { get; set; }

      /// <summary>
      /// Gets or sets the write description.
      /// </summary>
      /// <value>The write description.</value>
      [DataMember]
      public string WriteDescription { get; set; }

      /// <summary>
      /// Gets or sets the size of the read module.
      /// </summary>
      /// <value>The size of the read module.</value>
      [DataMember]
      public int ReadSize { get; set; }

      /// <summary>
      /// Gets or sets the size of the write module.
      /// </summary>
      /// <value>The size of the write module.</value>
      [DataMember]
      public int WriteSize { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether [HoldLastValue].
      /// </summary>
      /// <value><c>true</c> if [HoldLastValue]; otherwise, <c>false</c>.</value>
      [DataMember]
      public bool HoldLastValue { get; set; }

      /// <summary>
      /// Gets or sets the scan rate.
      /// </summary>
      /// <value>The scan rate.</value>
      [DataMember]
      public int ScanRate { get; set; }

      /// <summary>
      /// Gets or sets the time out.
      /// </summary>
      /// <value>The time out.</value>
      [DataMember]
      public int TimeOut { get; set; }

      /// <summary>
      /// Gets or sets the server io scanner block.
      /// </summary>
      /// <value>The server io scanner block.</value>
      [DataMember]
      public ServerIoScannerBlock ServerIoScannerItem { get; set; }

      /// <summary>
      /// Gets or sets the mapping action.
      /// </summary>
      /// <value>The mapping action.</value>
      [DataMember]
      public MappingAction Action { get; set; }

      /// <summary>
      /// Gets or sets the communication address identifier.
      /// </summary>
      /// <value>The communication address identifier.</value>
      [DataMember]
      public string ServerCommunicationService { get; set; }

      /// <summary>
      /// Gets or sets the order.
      /// </summary>
      /// <value>The order.</value>
      [DataMember]
      public int Order { get; set; }

      /// <summary>
      /// Gets or sets the start position.
      /// </summary>
      /// <value>The start position.</value>
      [DataMember]
      public string StartPosition { get; set; }

      /// <summary>
      /// Gets or sets the size.
      /// </summary>
      /// <value>The size.</value>
      [DataMember]
      public string Size { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether [only read].
      /// </summary>
      /// <value><c>true</c> if [only read]; otherwise, <c>false</c>.</value>
      [DataMember]
      public bool OnlyRead { get; set; }

      /// <summary>
      /// Gets or sets the client resource root type.
      /// </summary>
      /// <value>The client resource root type.</value>
      public string ClientResourceRootType { get; set; }

      /// <summary>
      /// Gets or sets the client resource root identifier.
      /// </summary>
      /// <value>The client resource root identifier.</value>
      public string ClientResourceRootIdentifier { get; set; }

      /// <summary>
      /// Gets or sets the client resource parent identifier.
      /// </summary>
      /// <value>The client resource parent identifier.</value>
      public string ClientResourceParentIdentifier { get; set; }

      /// <summary>
      /// Gets or sets the server resource root identifier.
      /// </summary>
      /// <value>The server resource root identifier.</value>
      public string ServerResourceRootIdentifier { get; set; }

      /// <summary>
      /// Gets or sets the server resource parent identifier.
      /// </summary>
      /// <value>The server resource parent identifier.</value>
      public string ServerResourceParentIdentifier { get; set; }

      /// <summary>
      /// Gets or sets the type of the client resource.
      /// </summary>
      /// <value>The type of the client resource.</value>
      public string ClientResourceType { get; set; }

      /// <summary>
      /// Gets or sets the type of the server resource.
      /// </summary>
      /// <value>The type of the server resource.</value>
      public string ServerResourceType { get; set; }

      /// <summary>
      /// Gets or sets the io scanner owner root type.
      /// </summary>
      /// <value>The io scanner owner root type.</value>
      public string IoScannerOwnerRootType { get; set; }

      /// <summary>
      /// Gets or sets the io scanner owner root identifier.
      /// </summary>
      /// <value>The io scanner owner root identifier.</value>
      public string IoScannerOwnerRoot { get; set; }

      /// <summary>
      /// Gets or sets the io scanner owner device identifier.
      /// </summary>
      /// <value>The io scanner owner device identifier.</value>
      public string IoScannerOwnerDevice { get; set; }

      /// <summary>
      /// Gets or sets the io scanner owner device template identifier.
      /// </summary>
      /// <value>The io scanner owner device template identifier.</value>
      public string IoScannerOwnerDeviceTemplateIdentifier { get; set; }

      /// <summary>
      /// Gets or sets the path.
      /// </summary>
      /// <value>The path.</value>
      public string IoScannerPath { get; set; }

      /// <summary>
      /// Creates a binary file containing this info.
      /// </summary>
      /// <param name="writer">The writer that is used to write the info file.</param>
      public override void Write(IWriter writer)
      {
         // Insert new members above, factor new classes out if necessary.
         writer.Write<int>("Order", Order);
         // Order and ScanRate through ClientResourceRootType are written in a fixed sequence that
         // Read mirrors key for key, so a new field must be added to both methods under the same
         // key name.
         writer.Write<int>("ScanRate", ScanRate);
         writer.Write<int>("TimeOut", TimeOut);
         writer.Write<bool>("HoldLastValue", HoldLastValue);
         writer.Write<string>("ReadDescription", ReadDescription);
         writer.Write<string>("WriteDescription", WriteDescription);

         // This item is a String Name.
         writer.Write<string>("ServerCommunicationService", ServerCommunicationService);

         // Write Path
         writer.Write<string>("IoScannerFullPath", ((Instantiation.BaseEntity)ServerIoScannerItem.IoScannerElement).FullPath);
         // The owner device, its template and its root are taken from the owner's Target.Parent,
         // so ServerIoScannerItem, its Owner, Target and Parent must all be set before Write is
         // called or this throws.
         writer.Write<string>("IoScannerOwnerDevice", ServerIoScannerItem.Owner.Target.Parent.Identifier);
         writer.Write<string>("IoScannerOwnerDeviceTemplateIdentifier", ServerIoScannerItem.Owner.Target.Parent.ReferenceInstance.TemplateIdentifier);
         writer.Write<string>("IoScannerOwnerRoot", ServerIoScannerItem.Owner.Target.Parent.RootEntity.Identifier);
         writer.Write<string>("IoScannerOwnerRootType", ServerIoScannerItem.Owner.Target.Parent.RootEntity.GetType().FullName);

         // The resource types are stored as full CLR type names; Import matches them against
         // GetType().FullName, so renaming or moving a resource class breaks the match for files
         // already saved.
         writer.Write<string>("ServerResourceType", Server.GetType().FullName);
         writer.Write<string>("ClientResourceType", Client.GetType().FullName);
         // Client is cast to ClientResource here, so a mapping whose client is any other type
         // throws instead of being written.
         writer.Write<string>("ClientResourceParentIdentifier", ((ClientResource)Client).Parent.Identifier);
         writer.Write<string>("ClientResourceRootIdentifier", ((ClientResource)Client).Parent.RootEntity.Identifier);
         writer.Write<string>("ClientResourceRootType", ((ClientResource)Client).Parent.RootEntity.GetType().FullName);
      }

      /// <summary>
      /// Reads this instance from file and converts it to this object.
      /// </summary>
      /// <param name="reader">The reader that is used to read the info file.</param>
      public override void Read(IReader reader)
      {
         // Insert new members above, factor new classes out if necessary.
         Order = reader.Read<int>("Order");
         ScanRate = reader.Read<int>("ScanRate");
         TimeOut = reader.Read<int>("TimeOut");
         HoldLastValue = reader.Read<bool>("HoldLastValue");
         ReadDescription = reader.Read<string>("ReadDescription");
         WriteDescription = reader.Read<string>("WriteDescription");

         // This item is a String Name.
         ServerCommunicationService = reader.Read<string>("ServerCommunicationService");

         // The value stored under "IoScannerFullPath" goes into IoScannerPath; the key and the
         // property name differ on purpose and must stay paired this way.
         IoScannerPath = reader.Read<string>("IoScannerFullPath");
         IoScannerOwnerDevice = reader.Read<string>("IoScannerOwnerDevice");
         IoScannerOwnerDeviceTemplateIdentifier = reader.Read<string>("IoScannerOwnerDeviceTemplateIdentifier");
         IoScannerOwnerRoot = reader.Read<string>("IoScannerOwnerRoot");
         IoScannerOwnerRootType = reader.Read<string>("IoScannerOwnerRootType");

         // Only the identifiers and type names are restored here; Import later turns them back
         // into live references.
         ServerResourceType = reader.Read<string>("ServerResourceType");
         ClientResourceType = reader.Read<string>("ClientResourceType");
         ClientResourceParentIdentifier = reader.Read<string>("ClientResourceParentIdentifier");
         ClientResourceRootIdentifier = reader.Read<string>("ClientResourceRootIdentifier");
         ClientResourceRootType = reader.Read<string>("ClientResourceRootType");
      }

      /// <summary>
      /// The current IO scanner item, server resource and client resource are imported with this method with their actual references.
      /// </summary>
      public override void Import()
      {
         // Each step of the lookup is checked for null, so a missing root or device leaves
         // ServerIoScannerItem and Server unset instead of failing the import.
         var ioScannerRoot = DomainRoot.GetTopologyRootEntityBy(this.IoScannerOwnerRoot, this.IoScannerOwnerRootType, this.IoScannerOwnerDeviceTemplateIdentifier);
         if (ioScannerRoot != null)
         {
            var ioScannerElement = ioScannerRoot.GetEquipment(this.IoScannerOwnerDevice);
            if (ioScannerElement != null)
            {
               // The scanner element is found by its path inside the owner device's reference
               // instance, then looked up as a ServerIoScannerBlock; if no block matches,
               // FirstOrDefault yields null.
               var element = ioScannerElement.ReferenceInstance.GetElement(this.IoScannerPath);
               this.ServerIoScannerItem = SvcExecutionContext.Current.DataProvider.Where<ServerIoScannerBlock>("IoScannerElement = ?", element)
                                                      .FirstOrDefault();
               // Of the device's server resources, the first one whose full type name equals the
               // saved one is taken; if none match, Server becomes null.
               this.Server = ioScannerElement.PhysicalResources.OfType<ServerResource>().FirstOrDefault(s => s.GetType().FullName == this.ServerResourceType);
            }
         }

         // The client side is resolved on its own, so it can succeed even when the scanner side
         // found nothing, and the other way round.
         var clientRoot = DomainRoot.GetTopologyRootEntityBy(this.ClientResourceRootIdentifier, this.ClientResourceRootType);
         if (clientRoot != null)
         {
            // The client device is found by its root and its identifier together, because an
            // identifier alone is only matched within that root here.
            var clientDevice = SvcExecutionContext.Current.DataProvider.Where<Device>("RootEntity = ? AND Identifier = ?", clientRoot, this.ClientResourceParentIdentifier).FirstOrDefault();
            if (clientDevice != null)
            {
               this.Client = clientDevice.PhysicalResources.OfType<ClientResource>().FirstOrDefault(s => s.GetType().FullName == this.ClientResourceType);
            }
         }
      }
   }
}
