/*
 * Carries a Vjc executable through export and import. Write saves its deployment records, its
 * incremental deployment entries and, when enabled, its built content. Read loads those back as
 * lists and as content fragments that are opened later. On import, CreateImportHierarchy builds
 * the NodeItem tree the user selects from. Import then checks whether the "Built Participant
 * Project" child is selected; if so, it matches deployment records back to engines and services
 * from the data provider and moves the stored content into the executable. Read must run before
 * CreateImportHierarchy and Import, because both rely on the fragments and lists it fills.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Executable;
using JaldeMex.ProcessExpert.Executable.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Extensions;
using JaldeMex.ProcessExpert.Repository;
using DomainRoot = JaldeMex.ProcessExpert.Repository.DomainRoot;
using JaldeMex.ProcessExpert.Vjc.Repository;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.Callenix.Topology;

namespace JaldeMex.ProcessExpert.Vjc.Executable.Transient
{
   public class VjcExecutableRecord : ExecutableRecord
   {
      #region Data Members

      /// <summary>
      /// Set only by Read. AddItems and UpdateBuildState both treat null as meaning no built
      /// content was stored.
      /// </summary>
      private IFragment<LocalContent> contentFragment;
      private IFragment<LocalContent> ofsContentFragment;
      /// <summary>
      /// Assigned only in the node-taking constructor. The other constructor leaves it false, so
      /// Write then skips both content fragments.
      /// </summary>
      private readonly bool externalizeExecutableContent;
      /// <summary>
      /// Static, so it is shared by every record. Import sets it just before the static
      /// ImportDeploymentRecord path reads it in UpdateDeploymentContentInfo.
      /// </summary>
      private static bool isExecutableNew;

      #endregion Data Members

      #region Properties

      public LocalContent Content { get; set; }

      public IList<DeploymentRecord> DeploymentRecords { get; private set; }

      public IList<IncrementalDeploymentInfo> IncrementalDeploymentRecords { get; private set; }

      public LocalContent OfsContent { get; set; }

      #endregion Properties

      #region Constructor

      /// <summary>
      /// Locks the executable and its content, each under its own identifier, before the record
      /// takes references to the content.
      /// </summary>
      public VjcExecutableRecord(VjcExecutable executable)
         : base(executable)
      {
         executable.LockForModification(executable.Identifier);
         executable.Content.LockForModification(executable.Content.Identifier);

         Content = executable.Content;
         OfsContent = executable.OfsContent;
      }

      public VjcExecutableRecord(VjcExecutable executable, NodeItem executableNode)
         : base(executable, executableNode)
      {
         // Content is written when there is no node at all, or when the node has a selected "Built
         // Participant Project" child. This is the same test Import uses for
         // checkUnresolvedEntities.
         externalizeExecutableContent = executableNode == null ||
                                        executableNode.Children.FirstOrDefault(
                                          s => s.IsSelected && s.Identifier == "Built Participant Project") != null;
         Content = executable.Content;
         OfsContent = executable.OfsContent;
      }

      #endregion Constructor

      #region Public Methods

      public override void Read(IReader reader)
      {
         base.Read(reader);

         DeploymentRecords = reader.Read<IList<DeploymentRecord>>("DeploymentRecords");
         IncrementalDeploymentRecords = reader.Read<IList<IncrementalDeploymentInfo>>("IncrementalDeploymentRecords");

         contentFragment = reader.ReadFragment<LocalContent>("Content");
         // The compressed content fragment is read to step past it, and its result is not kept.
         reader.ReadFragment<LocalContent>("CompressedContent");
         ofsContentFragment = reader.ReadFragment<LocalContent>("OfsContent");
      }

      public override void Write(IWriter writer)
      {
         base.Write(writer);

         // Both lists are rebuilt on every Write, so anything left over from an earlier Read is
         // replaced.
         DeploymentRecords = new List<DeploymentRecord>();
         IncrementalDeploymentRecords = new List<IncrementalDeploymentInfo>();
         var engineNames = new List<string>();
         // Mappings whose handler is a SupervisionService lead to their engine, and every
         // SupervisionService on that engine is then examined, not only the mapped one.
         foreach (var serviceMapping in ServiceMappings.Where(s => s.ServiceHandler is SupervisionService))
         {
            var processServices = serviceMapping.Engine.ServiceHandlers.OfType<SupervisionService>();
            // A DeploymentRecord is kept only for services whose last deployed executable has this
            // executable's key.
            DeploymentRecords.AddRange(processServices.Where(executionService =>
              executionService.DeploymentInfo != null && executionService.DeploymentInfo.LastDeployed != null &&
              (executionService.DeploymentInfo.LastDeployed.Key == Executable.Key)).Select(
              executionService => new DeploymentRecord(executionService, executionService.DeploymentInfo, serviceMapping.Engine)));

            // engineNames is shared across all mappings, so incremental entries are collected once
            // per engine identifier even when several mappings use the same engine.
            foreach (var service in processServices)
            {
               UpdateDeploymentRecords(engineNames, service);
            }
         }
         writer.Write("DeploymentRecords", DeploymentRecords);
         writer.Write("IncrementalDeploymentRecords", IncrementalDeploymentRecords);

         if (externalizeExecutableContent)
         {
            writer.WriteFragment("Content", Content.Signature.ToString(), Content);
            writer.WriteFragment("OfsContent", OfsContent.Signature.ToString(), OfsContent);
         }
      }

      /// <summary>
      /// Adds at most one incremental entry per engine: the first IncrementalDeploymentInformation
      /// item whose ExecutableKey matches this executable. The loop breaks after it.
      /// </summary>
      private void UpdateDeploymentRecords(List<string> engineNames, SupervisionService executionService)
      {
         if (!engineNames.Contains(executionService.Engine.Identifier))
         {
            engineNames.Add(executionService.Engine.Identifier);

            if (executionService.IncrementalDeploymentInformation != null)
            {
               foreach (var deploymentData in executionService.IncrementalDeploymentInformation)
               {
                  if (deploymentData.ExecutableKey == Executable.Key)
                  {
                     IncrementalDeploymentRecords.Add(new IncrementalDeploymentInfo(deploymentData.DeploymentInformation,
                       deploymentData.ExecutableKey, executionService.Engine));
                     break;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Searches every EthernetBaseEntity for the one whose full type name and identifier match
      /// the record. That engine's equipment is then passed on to rebind the record's
      /// DeploymentInfo. The search stops at the first engine for which UpdateDeploymentContentInfo
      /// reports found.
      /// </summary>
      public static void ImportDeploymentRecord(DeploymentRecord deploymentRecord, List<DeploymentRecord> deploymentRecords)
      {
         var networkEngines = SvcExecutionContext.Current.DataProvider.All<EthernetBaseEntity>();
         foreach (var engine in networkEngines)
         {
            // Reset for each engine, so a result from a previous engine cannot end the search
            // early.
            var found = false;
            if (engine.GetType().FullName == deploymentRecord.EngineType && engine.Identifier == deploymentRecord.EngineIdentifier)
            {
               var allEquipments = SvcExecutionContext.Current.DataProvider.Where<Equipment>("RootEntity = ?", engine);
               found = UpdateDeploymentContentInfo(deploymentRecord, found, allEquipments, deploymentRecords);

               if (found)
               {
                  break;
               }
            }
         }
      }

      /// <summary>
      /// Finds services whose identifier, full type name and parent identifier all match the
      /// record. deploymentRecords must not be empty when isExecutableNew is set, because element
      /// zero is read. Import always passes a copy that includes the record itself.
      /// </summary>
      private static bool UpdateDeploymentContentInfo(DeploymentRecord deploymentRecord, bool found,
         IEnumerable<Equipment> allEquipments, List<DeploymentRecord> deploymentRecords)
      {
         foreach (var service in allEquipments.SelectMany(e => e.PhysicalResources).Where(
           service =>
              service.Identifier == deploymentRecord.ServiceHandlerIdentifier &&
              service.GetType().FullName == deploymentRecord.ServiceHandlerType &&
              service.Parent.Identifier == deploymentRecord.ServiceHandlerParentIdentifier))
         {
            var deployableService = service as SupervisionService;
            if (deployableService != null)
            {
               // For a newly created executable, the record's DeploymentInfo is pushed onto the
               // service. For an existing one, the record simply adopts whatever DeploymentInfo
               // the service already has.
               if (isExecutableNew)
               {
                  if (deployableService.DeploymentInfo != null)
                  {
                     // A service that already has info gets the first record's DeploymentInfo when
                     // it exists. Otherwise it gets a fresh one with newly created deployed
                     // content. In both cases the record then holds non-null info, so the next
                     // block is skipped and the loop goes on.
                     if (deploymentRecords[0].DeploymentInfo != null)
                        deploymentRecord.DeploymentInfo = deploymentRecords[0].DeploymentInfo;
                     else
                     {
                        deploymentRecord.CreateDeploymentInfo();
                        deploymentRecord.DeploymentInfo.DeployedContent = CreateDeployedContent(deployableService);
                     }
                     deployableService.DeploymentInfo = deploymentRecord.DeploymentInfo;
                  }

                  // This is the only branch that sets found to true. It runs when neither the
                  // service nor the record had info, for example for a service never deployed
                  // before.
                  if (deploymentRecord.DeploymentInfo == null)
                  {
                     deploymentRecord.CreateDeploymentInfo();
                     if (deploymentRecord.DeploymentInfo.DeployedContent == null)
                     {
                        deploymentRecord.DeploymentInfo.DeployedContent = CreateDeployedContent(deployableService);
                     }
                     deployableService.DeploymentInfo = deploymentRecord.DeploymentInfo;
                     found = true;
                     break;
                  }
               }
               else
               {
                  deploymentRecord.DeploymentInfo = deployableService.DeploymentInfo;
               }
            }
         }
         return found;
      }

      /// <summary>
      /// The content is named after the service, starts at version "0.0.0" and sits under the path
      /// Topology / engine identifier / service identifier.
      /// </summary>
      private static LocalProjectContent CreateDeployedContent(SupervisionService deployableService)
      {
         return DomainRoot.CreateLocalContent<LocalProjectContent>(deployableService.Identifier, "0.0.0",
           new[] { "Topology", deployableService.Engine.Identifier,
           deployableService.Identifier });
      }

      /// <summary>
      /// Each executable mapping is wrapped as a VjcCommunicationMappingRecord, so that
      /// InternalizeCommunicationMappings on the importing side recognises it by type.
      /// </summary>
      protected override List<CommunicationMappingRecord> BuildCommunicationMappingsForExternalize()
      {
         var communicationMappings = new List<CommunicationMappingRecord>();
         foreach (var communicationMapping in Executable.CommunicationMappings)
         {
            communicationMappings.Add(new VjcCommunicationMappingRecord(communicationMapping));
         }
         return communicationMappings;
      }

      public override NodeItem CreateImportHierarchy()
      {
         // With no Parent, the node stays valid but is not selectable. With a Parent, an existing
         // executable with the same identifier makes the node invalid and unselectable. For
         // example, importing "A" into a group that already holds "A" gives the comment "A is
         // already exist".
         var isNewExecutable = Parent != null;
         var isValid = true;
         if (Parent != null)
            isNewExecutable = isValid = Parent.Executables.FirstOrDefault(s => s.Identifier == Identifier) == null;

         var executableNode = new NodeItem
         {
            Identifier = Identifier,
            Description = Description,
            IsSelectionEnable = isNewExecutable,
            Comment = !isValid ? string.Format(CultureInfo.InvariantCulture, "{0} is already exist", Identifier) : string.Empty,
            Validity = isValid ? Validity.Valid : Validity.Invalid,
            IsSelected = isValid,
            TypeId = TypeCache.Current.GetEntityTypeId(typeof(VjcExecutable))
         };

         // UpdateExecutableNode may turn the node invalid before AddItems copies its selection
         // state onto the children.
         if (ServiceMappings.Any())
         {
            UpdateExecutableNode(executableNode);
            AddItems(executableNode);
         }

         return executableNode;
      }

      /// <summary>
      /// Each mapping with a missing engine or missing handler marks the node invalid. Because the
      /// comment is overwritten on each failure, it names the last problem found.
      /// </summary>
      private void UpdateExecutableNode(NodeItem executableNode)
      {
         foreach (var serviceMapping in ServiceMappings)
         {
            if (serviceMapping.Engine == null)
            {
               executableNode.Validity = Validity.Invalid;
               executableNode.IsSelectionEnable = false;
               executableNode.IsSelected = false;
               executableNode.Comment = string.Format(CultureInfo.InvariantCulture, "{0} does not exist", serviceMapping.EngineIdentifier);
            }
            else
            {
               // A handler record whose ServiceHandler is null was not resolved on this system.
               // Its engine and handler identifiers are joined with "/" for the comment.
               var serviceHandlerRecord = serviceMapping.ServiceHandlers.FirstOrDefault(s => s.ServiceHandler == null);
               if (serviceHandlerRecord != null)
               {
                  executableNode.Validity = Validity.Invalid;
                  executableNode.IsSelectionEnable = false;
                  executableNode.IsSelected = false;
                  executableNode.Comment = string.Format(CultureInfo.InvariantCulture, "{0} does not exist",
                    serviceHandlerRecord.EngineIdentifier + "/" + serviceHandlerRecord.ServiceHandlerIdentifier);
               }
            }
         }
      }

      private void AddItems(NodeItem executableNode)
      {
         var serviceMappingsNode = new NodeItem
         {
            Identifier = "ServiceMappings",
            IsSelectionEnable = executableNode.IsSelectionEnable,
            IsSelected = executableNode.IsSelected,
            TypeId = TypeCache.Current.GetEntityTypeId(typeof(ServiceMapping))
         };

         executableNode.AddChild(serviceMappingsNode);

         // The communication mappings node lists the service mappings node as a dependency, since
         // communication mappings are imported against service mappings.
         if (CommunicationMappings.Any())
         {
            var communicationMappingsNode = new NodeItem
            {
               Identifier = "CommunicationMappings",
               IsSelectionEnable = executableNode.IsSelectionEnable,
               IsSelected = executableNode.IsSelected,
               TypeId = TypeCache.Current.GetEntityTypeId(typeof(CommunicationMapping))
            };

            communicationMappingsNode.DependencyItems.Add(serviceMappingsNode.UniqueId);
            executableNode.AddChild(communicationMappingsNode);
         }

         // The built project child is offered only when the record was built and Read found a
         // content fragment. Its selection later drives Import and the node-taking constructor.
         if (BuiltState != BuiltState.NotBuilt && contentFragment != null)
         {
            executableNode.AddChild(new NodeItem
            {
               Identifier = "Built Participant Project",
               IsSelectionEnable = executableNode.Validity == Validity.Valid,
               TypeId = TypeCache.Current.GetEntityTypeId(typeof(VjcExecutable))
            });
         }
      }

      protected override IList<string> InternalizeCommunicationMappings(
        IList<CommunicationMappingRecord> communicationMappingRecords)
      {
         var identifiers = new List<string>();

         // Records of other types are skipped. Each Vjc record returns the identifiers it
         // imported, and its mapping information is then applied to the executable.
         foreach (var communicationMappingRecord in communicationMappingRecords.OfType<VjcCommunicationMappingRecord>())
         {
            identifiers.AddRange(communicationMappingRecord.Import(Executable));
            Executable.ManageCommunicationMapping(communicationMappingRecord.MappingInformation);
         }

         return identifiers;
      }

      public override ValidationResult Import(ExecutableGroup parent, NodeItem executableNode)
      {
         // The base import runs first, so Executable and IsNewExecutable are in place before
         // deployment data is rebound.
         var importResult = base.Import(parent, executableNode);

         isExecutableNew = IsNewExecutable;
         var checkUnresolvedEntities = executableNode == null || executableNode.Children.FirstOrDefault(
           s => s.IsSelected && s.Identifier == "Built Participant Project") != null; ;
         var engineNames = new List<string>();
         if (checkUnresolvedEntities)
         {
            if (DeploymentRecords != null)
            {
               foreach (var deploymentRecord in DeploymentRecords)
               {
                  // A fresh copy of the list is passed, so the record itself is always present as
                  // element zero or later.
                  ImportDeploymentRecord(deploymentRecord, DeploymentRecords.ToList());
                  if (deploymentRecord.DeploymentInfo != null)
                  {
                     // Once a record has info, that info is marked as last deployed by the
                     // imported executable.
                     deploymentRecord.DeploymentInfo.LastDeployed = Executable;
                  }
               }
            }
            // engineNames starts empty, so each distinct engine among the executable's service
            // mappings is processed once.
            CheckAndUpdateEngineName(engineNames);
            UpdateBuildState();
         }

         return importResult;
      }

      /// <summary>
      /// Does nothing when Read found no incremental entries. For each new engine it rebuilds
      /// incremental data and refreshes the service lists on records that have info.
      /// </summary>
      private void CheckAndUpdateEngineName(List<string> engineNames)
      {
         if (IncrementalDeploymentRecords != null)
         {
            foreach (var service in Executable.ServiceMappings)
            {
               if (!engineNames.Contains(service.Engine.Identifier))
               {
                  UpdateDeploymentInformation(service);
                  foreach (var deploymentRecord in (DeploymentRecords ?? new List<DeploymentRecord>()).Where(r => r.DeploymentInfo != null))
                  {
                     deploymentRecord.DeploymentInfo.Services = Executable.GetDeployableServiceEntities(service.Engine);
                  }
                  engineNames.Add(service.Engine.Identifier);
               }
            }
         }
      }

      /// <summary>
      /// Only entries whose engine identifier matches the mapping's engine, ignoring case, are
      /// used, and only when that engine has a SupervisionService. The new DeploymentData goes onto
      /// the first such service.
      /// </summary>
      private void UpdateDeploymentInformation(ServiceMapping service)
      {
         foreach (var incrementalDeploymentRecord in IncrementalDeploymentRecords)
         {
            var executionService = service.Engine.GetServices<SupervisionService>().FirstOrDefault();
            var deploymentData = new DeploymentData();

            if (incrementalDeploymentRecord != null && executionService != null &&
                string.Equals(incrementalDeploymentRecord.EngineIdentifier, service.Engine.Identifier, StringComparison.OrdinalIgnoreCase))
            {
               deploymentData.ExecutableKey = Executable.Key;
               // The info comes from the deployment record for the same engine and may be null. In
               // that case Services is not set, but the DeploymentData is still added.
               var incrementalDeploymentInfoRecord = GetRecord(incrementalDeploymentRecord);
               incrementalDeploymentRecord.DeploymentInformation = incrementalDeploymentInfoRecord;
               var services = Executable.GetDeployableServiceEntities(executionService.Engine);
               if (incrementalDeploymentRecord.DeploymentInformation != null)
               {
                  incrementalDeploymentRecord.DeploymentInformation.Services = services;
               }
               deploymentData.UpdatedeploymentInfo(incrementalDeploymentRecord.DeploymentInformation);
               executionService.IncrementalDeploymentInformation.Add(deploymentData);
            }
         }
      }

      /// <summary>
      /// Returns the DeploymentInfo of the first deployment record whose engine identifier matches,
      /// ignoring case. It returns null when there are no records or no match.
      /// </summary>
      private DeploymentInfo GetRecord(IncrementalDeploymentInfo incrementalDeploymentRecord)
      {
         DeploymentInfo deploymentInfo = null;
         if (DeploymentRecords != null && DeploymentRecords.Count > 0)
         {
            foreach (var deploymentRecord in DeploymentRecords)
            {
               if (incrementalDeploymentRecord.EngineIdentifier.Equals(deploymentRecord.EngineIdentifier, StringComparison.OrdinalIgnoreCase))
               {
                  deploymentInfo = deploymentRecord.DeploymentInfo;
                  break;
               }
            }
         }
         return deploymentInfo;
      }

      /// <summary>
      /// Applies only when built content was read. Without service mappings, the imported build
      /// cannot apply, and the state is reset instead.
      /// </summary>
      private void UpdateBuildState()
      {
         if (contentFragment != null)
         {
            if (Executable.ServiceMappings.Any())
            {
               Executable.LastBuiltTime = LastBuiltTime;
               // The state passes through Built and then OutOfDate before the
               // stored content is moved into the executable.
               Executable.SetBuiltState(BuiltState.Built);
               Executable.SetBuiltState(BuiltState.OutOfDate, true);

               // The stream is opened by the fragment signature parsed as a Guid and turned back
               // into a string. This matches Write, which names the fragment with
               // Content.Signature.ToString().
               Content = contentFragment.OpenStream(
                 JaldeMex.ProcessExpert.Data.Externalization.Value.Parse<Guid>(contentFragment.Signature).ToString());

               ((VjcExecutable)Executable).Content.MoveContent(Content);

               // The Ofs content is moved only when its own fragment was read, so a record that
               // has Content but no OfsContent keeps the executable's existing Ofs content.
               if (ofsContentFragment != null)
               {
                  OfsContent = ofsContentFragment.OpenStream(
                    JaldeMex.ProcessExpert.Data.Externalization.Value.Parse<Guid>(ofsContentFragment.Signature).ToString());
                  ((VjcExecutable)Executable).OfsContent.MoveContent(OfsContent);
               }
            }
            else
            {
               // Without service mappings, the imported build cannot apply, so the built state is
               // reset to NotBuilt.
               Executable.SetBuiltState(BuiltState.NotBuilt);
            }
         }
      }

      #endregion Public Methods
   }
}
