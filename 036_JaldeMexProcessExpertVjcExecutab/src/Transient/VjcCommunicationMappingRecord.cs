/*
 * Moves the I/O device communication mappings of a Vjc executable through externalization and
 * checks them again afterwards. The record copies an IoDeviceCommunicationMapping into a
 * VjcCommunicationMappingInfo and writes or reads its collection under a single "Configurations"
 * key. The info class turns its object references (client device, server resources, service
 * handlers) into type names and identifiers on Write, and Read restores only those strings. Import
 * then resolves the strings to live entities through the data provider, and
 * VerifyCommunicationMapping checks those resolved references against an executable. Until Import
 * runs, Client, Server, IoServer and the handlers set here stay unresolved.
 */
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Executable;
using JaldeMex.ProcessExpert.Executable.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.Vjc.Project;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

using IoDeviceExecutableCommunicationMapping =
   JaldeMex.ProcessExpert.Executable.IoDeviceCommunicationMapping;

namespace JaldeMex.ProcessExpert.Vjc.Executable.Transient
{
   public class VjcCommunicationMappingRecord : CommunicationMappingRecord
   {
      /// <summary>
      /// Only an IoDeviceCommunicationMapping adds an entry; for any other mapping type the
      /// constructor leaves MappingInformation as the base constructor left it.
      /// </summary>
      public VjcCommunicationMappingRecord(CommunicationMapping mapping)
         : base(mapping)
      {
         var info = mapping as IoDeviceExecutableCommunicationMapping;

         if (info != null)
         {
            MappingInformation.Add(new VjcCommunicationMappingInfo
            {
               Client = info.Client,
               Server = info.Server,
               SecondaryServer = info.SecondaryServer,
               UnitId = info.UnitId,
               TargetAddress = info.TargetAddress,
               TargetAddressB = info.TargetAddressB,
               TargetServiceHandler = info.TargetServiceHandler,
               TargetSecondaryServiceHandler = info.TargetSecondaryServiceHandler
            });
         }
      }

      #region Override methods

      public override void Write(Data.Externalization.IWriter writer)
      {
         // Only the mapping collection is written, and Read replaces the whole MappingInformation
         // list from that same key.
         writer.WriteCollectionByType("Configurations", MappingInformation);
      }

      public override void Read(Data.Externalization.IReader reader)
      {
         MappingInformation = reader.ReadCollectionByType<IList<CommunicationMappingInfo>>("Configurations");
      }

      /// <summary>
      /// Returns a list of messages about why the mapping cannot be applied to the executable or
      /// will be skipped; an empty list means none of the checks below found a problem.
      /// </summary>
      protected override IList<string> VerifyCommunicationMapping(ProcessExpert.Executable.Executable executable,
          CommunicationMappingInfo communicationMappingInfo)
      {
         var infoMessages = new List<string>();

         // The direct cast throws InvalidCastException if the entry is not a
         // VjcCommunicationMappingInfo.
         var vjcCommunicationMappingInfo = (VjcCommunicationMappingInfo)communicationMappingInfo;

         // This prefix is shared by both "not done" messages below; the "Skipped" message builds
         // its own text.
         var currentMessage = string.Format(CultureInfo.InvariantCulture,
             "Communication mapping is not done for {0}/{1} - {2}/{3}",
             vjcCommunicationMappingInfo.IoServerIdentifier,
             vjcCommunicationMappingInfo.ClientResourceIdentifier,
             vjcCommunicationMappingInfo.ServerResourceRootIdentifier,
             vjcCommunicationMappingInfo.ServerResourceParentIdentifier);

         // When Client is missing, the message names the io server and client pair; otherwise,
         // meaning Server or IoServer is missing, it names the server root and parent pair.
         if (communicationMappingInfo.Client == null || communicationMappingInfo.Server == null || vjcCommunicationMappingInfo.IoServer == null)
         {
            infoMessages.Add(currentMessage + " " + string.Format(
                CultureInfo.InvariantCulture,
                "due to unavailability of {0}/{1}",
                communicationMappingInfo.Client == null ? vjcCommunicationMappingInfo.IoServerIdentifier : vjcCommunicationMappingInfo.ServerResourceRootIdentifier,
                communicationMappingInfo.Client == null ? vjcCommunicationMappingInfo.ClientResourceIdentifier : vjcCommunicationMappingInfo.ServerResourceParentIdentifier));
         }

         // The IoServer null check inside the predicate makes every mapping fail to match when
         // IoServer is null, so the network check below is skipped in that case.
         var serviceMapping = executable.ServiceMappings.FirstOrDefault(s => vjcCommunicationMappingInfo.IoServer != null && s.PeService.Key == vjcCommunicationMappingInfo.IoServer.Key);
         if (serviceMapping != null)
         {
            // The server must be one of the IoDeviceServer resources in the network connected to
            // the engine of the matched service mapping, otherwise a second "not done" message is
            // added.
            var availableResources = ProcessExpert.Executable.Executable.GetCommunicationResourcesInConnectedNetwork<IoDeviceServer>(serviceMapping.Engine);

            if (!availableResources.Contains(communicationMappingInfo.Server))
            {
               infoMessages.Add(currentMessage + " " + string.Format(
                   CultureInfo.InvariantCulture,
                   "due to unavailability of {0}/{1}",
                   vjcCommunicationMappingInfo.ServerResourceRootIdentifier,
                   vjcCommunicationMappingInfo.ServerResourceParentIdentifier));
            }
         }

         // Looks for a mapping already stored under this executable for the same client, taking
         // only the first match.
         var existingcommunicationMap = SvcExecutionContext.Current.DataProvider.
             Where<CommunicationMapping>("Client = ? AND Parent = ?", communicationMappingInfo.Client, executable).FirstOrDefault();

         if (existingcommunicationMap != null)
         {
            // A stored mapping that points at the same server adds no message; only a different
            // server produces the "already exist" notice.
            if (existingcommunicationMap.Server != communicationMappingInfo.Server)
               infoMessages.Add(string.Format(CultureInfo.InvariantCulture,
                   "Skipped Communication mapping for {0}/{1} - {2}/{3}",
                   vjcCommunicationMappingInfo.IoServerIdentifier,
                   vjcCommunicationMappingInfo.ClientResourceIdentifier,
                   vjcCommunicationMappingInfo.ServerResourceRootIdentifier,
                   vjcCommunicationMappingInfo.ServerResourceParentIdentifier) + ", Mapping already exist");
         }
         return infoMessages;
      }

      #endregion
   }

   /// <summary>
   /// Serializable form of one I/O device mapping, holding string keys that let Import find the
   /// client, servers and service handlers again in another data set.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Executable.Transient")]
   public class VjcCommunicationMappingInfo : IoDeviceCommunicationMappingInfo
   {
      /// <summary>
      /// Client must be an IoDevice whose parent chain goes three levels up (io server, cluster,
      /// project), and Server must be a ServerResource; otherwise the casts or parent lookups
      /// throw.
      /// </summary>
      public override void Write(Data.Externalization.IWriter writer)
      {
         IoDevice client = (IoDevice)Client;
         writer.Write("ClientResourceType", client.GetType().FullName);
         writer.Write("ClientResourceIdentifier", client.Identifier);
         writer.Write("IoServerIdentifier", client.Parent.Identifier);
         writer.Write("ClusterIdentifier", client.Parent.Parent.Identifier);
         writer.Write("ProjectIdentifier", client.Parent.Parent.Parent.Identifier);
         writer.Write("ServerResourceType", Server.GetType().FullName);
         writer.Write("ServerResourceRootType", ((ServerResource)Server).Parent.RootEntity.GetType().FullName);
         writer.Write("ServerResourceParentIdentifier", ((ServerResource)Server).Parent.Identifier);
         writer.Write("ServerResourceRootIdentifier", ((ServerResource)Server).Parent.RootEntity.Identifier);
         // The secondary server and both service handlers are optional and are written only when
         // set, while Read always asks for every key.
         if (SecondaryServer != null)
         {
            writer.Write("SecondaryServerResourceParentIdentifier", ((ServerResource)SecondaryServer).Parent.Identifier);
         }
         writer.Write("UnitId", UnitId);
         writer.Write("TargetAddress", TargetAddress);
         writer.Write("TargetAddressB", TargetAddressB);
         if (TargetServiceHandler != null)
         {
            // Engine type, engine identifier, handler identifier, handler type and parent
            // identifier are all stored because Import matches the handler on each of them.
            writer.Write("TargetServiceHandlerEngineType", TargetServiceHandler.Engine.GetType().FullName);
            writer.Write("TargetServiceHandlerEngineIdentifier", TargetServiceHandler.Engine.Identifier);
            writer.Write("TargetServiceHandlerIdentifier", TargetServiceHandler.Identifier);
            writer.Write("TargetServiceHandlerType", TargetServiceHandler.GetType().FullName);
            writer.Write("TargetServiceHandlerParentIdentifier", TargetServiceHandler.Parent.Identifier);
         }
         if (TargetSecondaryServiceHandler != null)
         {
            writer.Write("TargetSecondaryServiceHandlerEngineType", TargetSecondaryServiceHandler.Engine.GetType().FullName);
            writer.Write("TargetSecondaryServiceHandlerEngineIdentifier", TargetSecondaryServiceHandler.Engine.Identifier);
            writer.Write("TargetSecondaryServiceHandlerIdentifier", TargetSecondaryServiceHandler.Identifier);
            writer.Write("TargetSecondaryServiceHandlerType", TargetSecondaryServiceHandler.GetType().FullName);
            writer.Write("TargetSecondaryServiceHandlerParentIdentifier", TargetSecondaryServiceHandler.Parent.Identifier);
         }
      }

      public override void Read(Data.Externalization.IReader reader)
      {
         // Read restores only strings; the reference properties are set later by Import.
         ClientResourceType = reader.Read<string>("ClientResourceType");
         ClientResourceIdentifier = reader.Read<string>("ClientResourceIdentifier");
         IoServerIdentifier = reader.Read<string>("IoServerIdentifier");
         ClusterIdentifier = reader.Read<string>("ClusterIdentifier");
         ProjectIdentifier = reader.Read<string>("ProjectIdentifier");
         ServerResourceType = reader.Read<string>("ServerResourceType");
         ServerResourceRootType = reader.Read<string>("ServerResourceRootType");
         ServerResourceParentIdentifier = reader.Read<string>("ServerResourceParentIdentifier");
         ServerResourceRootIdentifier = reader.Read<string>("ServerResourceRootIdentifier");
         SecondaryServerResourceParentIdentifier = reader.Read<string>("SecondaryServerResourceParentIdentifier");
         UnitId = reader.Read<string>("UnitId");
         TargetAddress = reader.Read<string>("TargetAddress");
         TargetAddressB = reader.Read<string>("TargetAddressB");
         TargetServiceHandlerEngineType = reader.Read<string>("TargetServiceHandlerEngineType");
         TargetServiceHandlerEngineIdentifier = reader.Read<string>("TargetServiceHandlerEngineIdentifier");
         TargetServiceHandlerIdentifier = reader.Read<string>("TargetServiceHandlerIdentifier");
         TargetServiceHandlerType = reader.Read<string>("TargetServiceHandlerType");
         TargetServiceHandlerParentIdentifier = reader.Read<string>("TargetServiceHandlerParentIdentifier");
         TargetSecondaryServiceHandlerEngineType = reader.Read<string>("TargetSecondaryServiceHandlerEngineType");
         TargetSecondaryServiceHandlerEngineIdentifier = reader.Read<string>("TargetSecondaryServiceHandlerEngineIdentifier");
         TargetSecondaryServiceHandlerIdentifier = reader.Read<string>("TargetSecondaryServiceHandlerIdentifier");
         TargetSecondaryServiceHandlerType = reader.Read<string>("TargetSecondaryServiceHandlerType");
         TargetSecondaryServiceHandlerParentIdentifier = reader.Read<string>("TargetSecondaryServiceHandlerParentIdentifier");
      }

      public string SecondaryServerResourceParentIdentifier { get; set; }
      public string ServerResourceRootIdentifier { get; set; }
      public string ServerResourceParentIdentifier { get; set; }
      public string ServerResourceRootType { get; set; }
      public string ServerResourceType { get; set; }
      public string ProjectIdentifier { get; set; }
      public string ClusterIdentifier { get; set; }
      public string IoServerIdentifier { get; set; }
      public string ClientResourceIdentifier { get; set; }
      public string ClientResourceType { get; set; }
      /// <summary>
      /// IoServer is neither written nor read; it is set only by Import and then checked by
      /// VerifyCommunicationMapping.
      /// </summary>
      public IoServer IoServer { get; set; }
      public string TargetServiceHandlerEngineType { get; set; }
      public string TargetServiceHandlerEngineIdentifier { get; set; }
      public string TargetServiceHandlerIdentifier { get; set; }
      public string TargetServiceHandlerType { get; set; }
      public string TargetServiceHandlerParentIdentifier { get; set; }
      public string TargetSecondaryServiceHandlerEngineType { get; set; }
      public string TargetSecondaryServiceHandlerEngineIdentifier { get; set; }
      public string TargetSecondaryServiceHandlerIdentifier { get; set; }
      public string TargetSecondaryServiceHandlerType { get; set; }
      public string TargetSecondaryServiceHandlerParentIdentifier { get; set; }

      /// <summary>
      /// Resolves each reference by walking down from a stored identifier; a step that finds
      /// nothing stops that branch and leaves its properties as they were.
      /// </summary>
      public override void Import()
      {
         // The project, then the cluster under it, then the io server under the cluster are each
         // found by identifier, taking the first match.
         var vjcProject = SvcExecutionContext.Current.DataProvider.
             Where<VjcProject>("Identifier = ?", ProjectIdentifier).FirstOrDefault();
         if (vjcProject != null)
         {
            var cluster = SvcExecutionContext.Current.DataProvider.
                Where<Cluster>("Parent = ? AND Identifier = ?", vjcProject, ClusterIdentifier).FirstOrDefault();
            if (cluster != null)
            {
               IoServer = SvcExecutionContext.Current.DataProvider.
                   Where<IoServer>("Parent = ? AND Identifier = ?", cluster, IoServerIdentifier).FirstOrDefault();
               if (IoServer != null)
               {
                  // The client device has to match both its full type name and its identifier
                  // within the io server.
                  Client = IoServer.IoDevices.FirstOrDefault(s => s.GetType().FullName == ClientResourceType && s.Identifier == ClientResourceIdentifier);
               }
            }
         }

         // The root entity is found by identifier first and then filtered by full type name, so
         // root entities of different types can share an identifier.
         var topologyRootEntity = SvcExecutionContext.Current.DataProvider.
             Where<TopologyRootEntity>("Identifier = ?", ServerResourceRootIdentifier).FirstOrDefault(r => r.GetType().FullName == ServerResourceRootType);
         if (topologyRootEntity != null)
         {
            var device = SvcExecutionContext.Current.DataProvider.
                Where<Device>("RootEntity = ? AND Identifier = ?", topologyRootEntity, ServerResourceParentIdentifier).FirstOrDefault();

            if (device != null)
            {
               Server = device.PhysicalResources.OfType<ServerResource>().FirstOrDefault(s => s.GetType().FullName == ServerResourceType);
            }

            // The secondary device is looked up under the same root entity, and its server
            // resource is matched by the primary's ServerResourceType because no separate
            // secondary type is stored.
            var secondaryDevice = SvcExecutionContext.Current.DataProvider.
                Where<Device>("RootEntity = ? AND Identifier = ?", topologyRootEntity, SecondaryServerResourceParentIdentifier).FirstOrDefault();

            if (secondaryDevice != null)
            {
               SecondaryServer = secondaryDevice.PhysicalResources.OfType<ServerResource>().FirstOrDefault(s => s.GetType().FullName == ServerResourceType);
            }
         }

         // All EthernetBaseEntity records are loaded once and then scanned for both the primary
         // and the secondary handler.
         var allEngines = SvcExecutionContext.Current.DataProvider.All<EthernetBaseEntity>();
         // A blank engine identifier means no handler was written, so the search is skipped and
         // TargetServiceHandler keeps its current value.
         if (!string.IsNullOrWhiteSpace(TargetServiceHandlerEngineIdentifier))
         {
            foreach (var entity in allEngines)
            {
               if (entity.GetType().FullName == TargetServiceHandlerEngineType &&
                   entity.Identifier == TargetServiceHandlerEngineIdentifier)
               {
                  var engine = (IEngine)entity;
                  // The first handler matching identifier, type and parent identifier is taken.
                  // The break ends only this inner loop, so the outer loop keeps scanning, and a
                  // later engine with the same type and identifier would replace the handler.
                  foreach (var serviceHandler in engine.ServiceHandlers.Where(
                      serviceHandler => serviceHandler.Identifier == TargetServiceHandlerIdentifier &&
                                        serviceHandler.GetType().FullName == TargetServiceHandlerType &&
                                        serviceHandler.Parent.Identifier == TargetServiceHandlerParentIdentifier))
                  {
                     TargetServiceHandler = serviceHandler;
                     break;
                  }
               }
            }
         }
         // Same search as above for the secondary handler, using its own set of stored keys.
         if (!string.IsNullOrWhiteSpace(TargetSecondaryServiceHandlerEngineIdentifier))
         {
            foreach (var entity in allEngines)
            {
               if (entity.GetType().FullName == TargetSecondaryServiceHandlerEngineType &&
                   entity.Identifier == TargetSecondaryServiceHandlerEngineIdentifier)
               {
                  var engine = (IEngine)entity;
                  foreach (var serviceHandler in engine.ServiceHandlers.Where(
                      serviceHandler => serviceHandler.Identifier == TargetSecondaryServiceHandlerIdentifier &&
                                        serviceHandler.GetType().FullName == TargetSecondaryServiceHandlerType &&
                                        serviceHandler.Parent.Identifier == TargetSecondaryServiceHandlerParentIdentifier))
                  {
                     TargetSecondaryServiceHandler = serviceHandler;
                     break;
                  }
               }
            }
         }
      }
   }
}
