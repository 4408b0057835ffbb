using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.ExecutableBaseContract;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
   /// <summary>
   /// CommunicationMappingInfo is being used to exchange the communication mapping data between the Project and the Engine.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
   public abstract class CommunicationMappingInfo : IExternalizable
   {
      /// <summary>
      /// Gets or sets the client configuration.
      /// </summary>
      [DataMember]
      public ClientLogicalConfiguration ClientConfig { get; set; }

      /// <summary>
      /// Gets or sets the server configuration.
      /// </summary>
      [DataMember]
      public ServerLogicalConfiguration ServerConfig { get; set; }

      /// <summary>
      /// Gets or sets the client.
      /// </summary>
      [DataMember]
      public ICommunicationMappingClient Client { get; set; }

      /// <summary>
      /// Gets or sets the server.
      /// </summary>
      [DataMember]
      public ICommunicationMappingServer Server { get; set; }

      /// <summary>
      /// Gets or sets a value indicating whether this instance is peer to peer.
      /// </summary>
      [DataMember]
      public bool IsPeerToPeer { get; set; }

      /// <summary>
      /// Gets or sets the client executable key.
      /// </summary>
      [DataMember]
      public long ClientExecutableKey { get; set; }

      /// <summary>
      /// Gets or sets the server executable key.
      /// </summary>
      [DataMember]
      public long ServerExecutableKey { get; set; }

      /// <summary>
      /// Gets or sets the full path of the treenodeTag entity's.
      /// </summary>
      public string FullPath { get; set; }

      /// <summary>
      /// Writes the specified writer.
      /// </summary>
      /// <param name="writer">The writer.</param>
      public abstract void Write(IWriter writer);

      /// <summary>
      /// Reads the specified reader.
      /// </summary>
      /// <param name="reader">The reader.</param>
      public abstract void Read(IReader reader);

      /// <summary>
      /// Imports this instance.
      /// </summary>
      public abstract void Import();
   }
}
