namespace JaldeMex.ProcessExpert.Executable
{
   #region Using directives

   using System.Diagnostics.CodeAnalysis;
   using System.Runtime.Serialization;
   using JaldeMex.ProcessExpert.Data;
   using JaldeMex.ProcessExpert.Data.Attribute;
   using JaldeMex.ProcessExpert.ExecutableBaseContract;
   using JaldeMex.ProcessExpert.Topology;
   using JaldeMex.ProcessExpert.Topology.Transient;

   #endregion

   /// <summary>
   /// Represents a base class for communication mappings.
   /// </summary>
   [Persistible]
   [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type CommunicationMapping.")]
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Executable")]
   public class CommunicationMapping : Mapping
   {
      /// <summary>
      /// Holds the order of the mapping.
      /// </summary>
      [Persistent]
      private int order;

      /// <summary>
      /// Holds the reference to the communication mapping client.
      /// </summary>
      [DataMember(Name = "Client")]
      [Persistent]
      private Reference<ICommunicationMappingClient> client;

      /// <summary>
      /// Holds the reference to the communication mapping server.
      /// </summary>
      [DataMember(Name = "Server")]
      [Persistent]
      private Reference<ICommunicationMappingServer> server;

      /// <summary>
      ///  Gets or sets the order of mapping in the communication mappings.
      /// </summary>
      [Persistent]
      [DataMember]
      public int Order
      {
         get
         {
            return this.order;
         }

         set
         {
            if (this.order != value)
            {
               int oldData = this.order;
               this.order = value;
               this.OnModified("Order", value, oldData);
            }
         }
      }

      /// <summary>
      ///  Gets or sets the reference to the client which is involevd in communication.
      /// </summary>
      [Persistent]
      public ICommunicationMappingClient Client
      {
         get
         {
            return this.client?.Value;
         }

         set
         {
            if (this.client != new Reference<ICommunicationMappingClient>(value))
            {
               ICommunicationMappingClient oldData = this.client?.Value;
               this.client = new Reference<ICommunicationMappingClient>(value);
               this.OnModified("Client", value, oldData);
            }
         }
      }

      /// <summary>
      ///  Gets or sets the reference to the server which is involved.
      /// </summary>
      [Persistent]
      public ICommunicationMappingServer Server
      {
         get
         {
            return this.server?.Value;
         }

         set
         {
            if (this.server != new Reference<ICommunicationMappingServer>(value))
            {
               ICommunicationMappingServer oldData = this.server?.Value;
               this.server = new Reference<ICommunicationMappingServer>(value);
               this.OnModified("Server", value, oldData);
            }
         }
      }

      /// <summary>
      /// This method updates the specified configuration.
      /// </summary>
      /// <param name="mappingInfo">Communication mapping information required for updating the configuration.</param>
      public virtual void UpdateCommunicationConfiguration(CommunicationMappingInfo mappingInfo)
      {
         // The cast means any info that is not MbTcpMappingInfo throws here. Actions other than
         // Add are ignored.
         switch (((MbTcpMappingInfo)mappingInfo).Action)
         {
            case MappingAction.Add:
               ((ClientResource)mappingInfo.Client).UpdateCommunicationConfiguration(mappingInfo);
               break;
         }
      }

      /// <summary>
      /// This method decides if the configuration is empty or not.
      /// </summary>
      /// <param name="info">Defines if its client or server information.</param>
      /// <returns>True if its empty else false.</returns>
      public virtual bool IsEmpty(CommunicationMappingInfo info)
      {
         // The check is handed to the client configuration, which decides based on the same info.
         return info.ClientConfig.IsEmpty(info);
      }

      /// <summary>
      /// This method removes all configuration from client.
      /// </summary>
      /// <param name="clientConfiguration">Client lgocial configuration.</param>
      public virtual void RemoveAllConfigurationFromClient(ClientLogicalConfiguration clientConfiguration)
      {
      }

      /// <summary>
      /// This method removes all configuration from server.
      /// </summary>
      /// <param name="serverConfiguration">Server logical configuration.</param>
      public virtual void RemoveAllConfigurationFromServer(ServerLogicalConfiguration serverConfiguration)
      {
      }
   }
}
