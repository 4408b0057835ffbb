/*
 * Holds a detached, externalizable copy of an Executable and its service, hardware and
 * communication mappings, used to export it and later import it under an ExecutableGroup. One
 * constructor copies everything from a live Executable. The other copies only the mapping groups
 * whose child nodes are selected in an export hierarchy, and clears FullExport when a present
 * child is left unselected. Write builds the partner and server-channel lists from the live
 * Executable at write time, while Read restores every field and replaces null mapping collections
 * with empty lists. Import finds or creates the target Executable and applies service mappings;
 * ImportCommunicationMapping applies communication and hardware mappings as a separate step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Executable.Transient
{
    /// <summary>
    /// Base transient class for Native and PlantAplicationAdapter Executable record
    /// </summary>
    public abstract class ExecutableRecord : IExternalizable
    {
        #region Fields
        /// <summary>
        /// Decides whether Write emits the list from BuildCommunicationMappingsForExternalize or an
        /// empty list. The full-copy constructor always sets it, the selective one sets it only
        /// when both the service-mapping and communication-mapping nodes are selected, and it stays
        /// false otherwise.
        /// </summary>
        private readonly bool externalizeCommunicationMapping;
        #endregion

        #region Public Methods
        /// <summary>
        /// Implemented by each subclass to build the node tree that selections during import are
        /// made from.
        /// </summary>
        public abstract NodeItem CreateImportHierarchy();
        #endregion

        #region Properties
        public Executable Executable { get; set; }
        public string Identifier { get; set; }
        public string Description { get; set; }
        public DateTime LastBuiltTime { get; set; }
        public BuiltState BuiltState { get; set; }
        public string ExecutionDomain { get; set; }
        public ValidityStatusType ValidityStatus { get; set; }
        /// <summary>
        /// Becomes true only in Import or ImportCommunicationMapping, when no Executable with this
        /// identifier exists under the parent and a new one is created.
        /// </summary>
        public bool IsNewExecutable { get; private set; }
        public string ExecutableFullPath { get; set; }
        public bool IsMapped { get; set; }
        public ExecutableGroup Parent { get; set; }

        public IList<ServiceMappingRecord> ServiceMappings { get; private set; }

        public IList<HardwareMappingRecord> HardwareMappings { get; private set; }

        public IList<CommunicationMappingRecord> CommunicationMappings { get; private set; }

        public IList<LogicalConfigurationSet> LogicalConfigurations { get; private set; }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<PartnerExecutableRecord> PartnerExecutables { get; set; }

        /// <summary>
        /// True unless a child node of the export hierarchy exists but is unselected; only the
        /// selective constructor sets it, so after the full-copy constructor it keeps its default
        /// of false.
        /// </summary>
        protected bool FullExport { get; set; }

        /// <summary>
        /// Filled by Write from the Executable's peer-to-peer server channels and restored by Read.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<PartnerExecutableRecord> ServerCommunicationMappings { get; set; }
        #endregion

        #region Constructor

        /// <summary>
        /// Copies the identity fields and every service and hardware mapping of the executable;
        /// LogicalConfigurations is assigned whatever the executable's property returns, without
        /// wrapping it in records.
        /// </summary>
        protected ExecutableRecord(Executable executable)
        {
            Executable = executable;
            Identifier = executable.Identifier;
            Description = executable.Description;
            BuiltState = executable.BuiltState;
            LastBuiltTime = executable.LastBuiltTime;
            ExecutionDomain = executable.ExecutionDomain;
            ExecutableFullPath = executable.EntityFullPath;
            LogicalConfigurations = executable.LogicalConfigurations;
            ValidityStatus = executable.ValidityStatus;
            ServiceMappings = executable.ServiceMappings
                .Select(s => new ServiceMappingRecord(s))
                .ToList();
            // Communication mappings are not copied here; setting this flag makes Write build them
            // when the record is written.
            externalizeCommunicationMapping = true;
            HardwareMappings = executable.HardwareMappings
                .Select(s => new HardwareMappingRecord(s))
                .ToList();
            IsNewExecutable = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExecutableRecord" /> class.
        /// </summary>
        /// <param name="executable">The executable.</param>
        /// <param name="executableNode">The executable node.</param>
        protected ExecutableRecord(Executable executable, NodeItem executableNode)
        {
            Executable = executable;
            Identifier = executable.Identifier;
            Description = executable.Description;
            BuiltState = executable.BuiltState;
            LastBuiltTime = executable.LastBuiltTime;
            ExecutionDomain = executable.ExecutionDomain;
            ExecutableFullPath = executable.EntityFullPath;
            LogicalConfigurations = executable.LogicalConfigurations;
            ValidityStatus = executable.ValidityStatus;
            // Starts with empty lists so that groups left unselected are written as empty rather
            // than null.
            ServiceMappings = new List<ServiceMappingRecord>();
            HardwareMappings = new List<HardwareMappingRecord>();
            CommunicationMappings = new List<CommunicationMappingRecord>();
            FullExport = true;
            IsNewExecutable = false;
            // Service mappings gate everything else: communication and hardware mappings are
            // considered only when the service-mapping node is present and selected. For example,
            // an unselected service node leaves all three lists empty and sets FullExport to
            // false.
            NodeItem serviceMappingsNode = executableNode.Children.FirstOrDefault(s => s.TypeId == TypeCache.Current.GetEntityTypeId(typeof(ServiceMapping)));
            if ((serviceMappingsNode != null) && (serviceMappingsNode.IsSelected))
            {
                ServiceMappings = executable.ServiceMappings
                    .Select(s => new ServiceMappingRecord(s))
                    .ToList();

                NodeItem comMappingNode = executableNode.Children.FirstOrDefault(
                    s => s.TypeId == TypeCache.Current.GetEntityTypeId(typeof(CommunicationMapping)));
                if ((comMappingNode != null) && (comMappingNode.IsSelected))
                {
                    externalizeCommunicationMapping = true;
                }
                else
                {
                    // A missing communication node leaves FullExport unchanged; only a node that
                    // is present but unselected clears it.
                    CheckIfItsFullExport(comMappingNode);
                }

                NodeItem hardwareMappingNode = executableNode.Children.FirstOrDefault(
                    s => s.TypeId == TypeCache.Current.GetEntityTypeId(typeof(HardwareMapping)));
                if ((hardwareMappingNode != null) && (hardwareMappingNode.IsSelected))
                {
                    HardwareMappings = executable.HardwareMappings
                        .Select(s => new HardwareMappingRecord(s))
                        .ToList();
                }
                else
                {
                    CheckIfItsFullExport(hardwareMappingNode);
                }
            }
            else
            {
                // An absent service-mapping node leaves every mapping list empty but keeps
                // FullExport true.
                CheckIfItsFullExport(serviceMappingsNode);
            }
        }

        /// <summary>
        /// Clears FullExport only for a node that exists and is unselected; a null node never
        /// counts as a partial export.
        /// </summary>
        protected void CheckIfItsFullExport(NodeItem nodeItem)
        {
            if ((nodeItem != null) && (!nodeItem.IsSelected))
            {
                FullExport = false;
            }
        }
        #endregion       

        #region Interface Implementation
        /// <summary>
        /// Uses the wrapped Executable's Key cast to int, so Executable must be non-null whenever
        /// the record is hashed, for example in a set or dictionary key.
        /// </summary>
        public override int GetHashCode()
        {
            return (int) Executable.Key;
        }

        /// <summary>
        /// Reads the specified reader data store.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public virtual void Read(IReader reader)
        {
            Identifier = reader.Read<string>("Identifier");
            Description = reader.Read<string>("Description");
            BuiltState = reader.Read<BuiltState>("BuiltState");
            ExecutionDomain = reader.Read<string>("ExecutionDomain");
            ExecutableFullPath = reader.Read<string>("ExecutableFullPath");
            LastBuiltTime = reader.Read<DateTime>("LastBuiltTime");
            ValidityStatus = reader.Read<ValidityStatusType>("ValidityStatus");
            // The partner lists are kept as read and may be null; only the three mapping
            // collections below fall back to empty lists.
            ServerCommunicationMappings = reader.Read<IList<PartnerExecutableRecord>>("ServerCommunicationMappings");
            PartnerExecutables = reader.Read<IList<PartnerExecutableRecord>>("PartnerExecutables");

            ServiceMappings = reader.Read<IList<ServiceMappingRecord>>("ServiceMappings") ?? new List<ServiceMappingRecord>();
            // Uses the by-type collection reader to match WriteCollectionByType in Write; the two
            // calls must stay paired for the stored collection to read back.
            CommunicationMappings = reader.ReadCollectionByType<IList<CommunicationMappingRecord>>("CommunicationMappings") ?? new List<CommunicationMappingRecord>();
            HardwareMappings = reader.Read<IList<HardwareMappingRecord>>("HardwareMappings") ?? new List<HardwareMappingRecord>();
        }

        /// <summary>
        /// Writes the specified writer data store.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public virtual void Write(IWriter writer)
        {
            writer.Write("Identifier", Identifier);
            writer.Write("Description", Description);
            writer.Write("BuiltState", BuiltState);
            writer.Write("ExecutionDomain", ExecutionDomain);
            writer.Write("ExecutableFullPath", ExecutableFullPath);
            writer.Write("LastBuiltTime", LastBuiltTime);
            writer.Write("ValidityStatus", ValidityStatus);
            // Both partner lists are rebuilt from the live Executable on every write, replacing
            // whatever Read restored, so Write needs a non-null Executable.
            ServerCommunicationMappings = ComposeServerCommunicationMappingsList();
            writer.Write("ServerCommunicationMappings", ServerCommunicationMappings);
            PartnerExecutables = ComposePartnerExecutablesList();
            writer.Write("PartnerExecutables", PartnerExecutables);
            writer.Write("ServiceMappings", ServiceMappings);
            // Also replaces the CommunicationMappings property itself, so after Write it holds
            // exactly what was written.
            CommunicationMappings = externalizeCommunicationMapping
                ? BuildCommunicationMappingsForExternalize()
                : new List<CommunicationMappingRecord>();
            writer.WriteCollectionByType("CommunicationMappings", CommunicationMappings);
            writer.Write("HardwareMappings", HardwareMappings);
        }

        /// <summary>
        /// Builds one PartnerExecutableRecord from the partner executable of each peer-to-peer
        /// server channel, and skips other channel types. Distinct uses PartnerExecutableRecord's
        /// equality, so repeated partners collapse only if that type compares by value.
        /// </summary>
        private IList<PartnerExecutableRecord> ComposeServerCommunicationMappingsList()
        {
            var serverCommunicationsMappings = new List<PartnerExecutableRecord>();

            foreach (PeerToPeerCommunicationMapping channel in Executable.ServerChannels.OfType<PeerToPeerCommunicationMapping>())
            {
                serverCommunicationsMappings.Add(new PartnerExecutableRecord(
                    channel.PartnerExecutable.Identifier,
                    channel.PartnerExecutable.ExecutionDomain,
                    channel.PartnerExecutable.EntityFullPath,
                    channel.PartnerExecutable.ProjectIdentifier));
            }

            return serverCommunicationsMappings.Distinct().ToList();
        }


        /// <summary>
        /// Same composition as the server list, but drawn from the Executable's
        /// CommunicationMappings instead of its ServerChannels.
        /// </summary>
        private IList<PartnerExecutableRecord> ComposePartnerExecutablesList()
        {
            var partnerExecutables = new List<PartnerExecutableRecord>();

            foreach (PeerToPeerCommunicationMapping channel in Executable.CommunicationMappings.OfType<PeerToPeerCommunicationMapping>())
            {
                partnerExecutables.Add(new PartnerExecutableRecord(
                   channel.PartnerExecutable.Identifier,
                   channel.PartnerExecutable.ExecutionDomain,
                   channel.PartnerExecutable.EntityFullPath,
                   channel.PartnerExecutable.ProjectIdentifier));
            }

            return partnerExecutables.Distinct().ToList();
        }

        /// <summary>
        /// Hook for subclasses to adjust the build state after import; the base class does nothing.
        /// </summary>
        public virtual void SetBuildStateAfterImport(ExecutableGroup parent, NodeItem executableNode)
        {
        }

        /// <summary>
        /// The base class returns an empty list; subclasses supply the records that Write emits
        /// when externalizeCommunicationMapping is set.
        /// </summary>
        protected virtual List<CommunicationMappingRecord> BuildCommunicationMappingsForExternalize()
        {
            return new List<CommunicationMappingRecord>();
        }

        /// <summary>
        /// These validation hooks report no messages in the base class; subclasses override them to
        /// return problems as strings.
        /// </summary>
        public virtual IList<string> CheckServerMemory(IList<ExecutableRecord> executableRecords)
        {
            return new List<string>();
        }

        public virtual IList<string> ValidateCommunicationMapping(IList<ExecutableRecord> executableRecords)
        {
            return new List<string>();
        }

        public virtual IList<string> CheckClientMemory()
        {
            return new List<string>();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic catch is required as part of global exception handling strategy")]
        protected virtual IList<string> InternalizeCommunicationMappings(IList<CommunicationMappingRecord> communicationMappingRecords)
        {
            var problematicMappings = new List<string>();

            // Takes a ToList snapshot so that the loop does not enumerate a collection it is
            // shrinking. Every existing communication mapping is deleted before the records are
            // imported, so the import replaces mappings rather than merging them.
            foreach (CommunicationMapping commMapping in Executable.CommunicationMappings.ToList())
            {
                Executable.Delete(commMapping);
            }

            // Each record imports itself into the Executable and returns its problem messages,
            // which are collected in order.
            foreach (CommunicationMappingRecord comMappingRecord in communicationMappingRecords)
            {
                problematicMappings.AddRange(comMappingRecord.Import(Executable));
            }
            return problematicMappings;
        }

        /// <summary>
        /// Returns client resources of type T from the controller named by the first service
        /// mapping's engine identifier. Only the first mapping is consulted, and a null or empty
        /// mapping list gives an empty result.
        /// </summary>
        public IList<T> GetCommunicationClients<T>()
            where T : ClientResource
        {
            var result = new List<T>();
            if (ServiceMappings != null && ServiceMappings.Any())
            {
                ServiceMappingRecord firstMapping = ServiceMappings.FirstOrDefault();
                // Looks up a ControllerBase by identifier and uses it as an IEthernetRoot; no
                // match yields an empty result.
                IEthernetRoot ethernetRoot = SvcExecutionContext.Current.DataProvider.Where<ControllerBase>("Identifier = ?", firstMapping.EngineIdentifier).FirstOrDefault();
                if (ethernetRoot != null)
                {
                    foreach (T commRes in ethernetRoot.CommunicationResources.OfType<T>().ToList())
                    {
                        var commonSocket = commRes.CommunicationSocket;
                        // A resource is kept only if it has a socket, that socket's address does
                        // not begin with "0.", and some logical Ethernet network has a connection
                        // point on the same socket, compared with ==. The network query runs again
                        // for each resource.
                        if (commonSocket != null
                            && !commonSocket.Address.StartsWith("0.", StringComparison.OrdinalIgnoreCase)
                            && SvcExecutionContext.Current.DataProvider.All<LogicalEthernetNetwork>().Any(e => e.ConnectionPoints.Any(c => c.CommunicationSocket == commonSocket))
                            )
                        {
                            result.Add(commRes);
                        }
                    }
                }
            }

            return result;
        }


        /// <summary>
        /// Second import stage. It finds or creates the Executable by identifier under the parent
        /// and copies its identity fields. It then replaces communication mappings and applies
        /// hardware mappings for whichever child nodes are selected, collecting messages in a
        /// ValidationResult named "parent-identifier", such as "Group1-Exec1". Unlike Import, it
        /// locks the Executable whether it was found or created, and releases the lock before
        /// returning.
        /// </summary>
        public virtual ValidationResult ImportCommunicationMapping(ExecutableGroup parent, NodeItem executableNode)
        {
            var result = new ValidationResult(parent.Identifier + "-" + Identifier);
            Executable =
                SvcExecutionContext.Current.DataProvider.Where<Executable>(
                    "Identifier = ? AND Parent = ?", Identifier, parent).FirstOrDefault();
            if (Executable == null)
            {
                Executable = parent.CreateExecutable();
                IsNewExecutable = true;
            }

            // Locks under the current identifier, before the record's Identifier overwrites it
            // below.
            Executable.LockForModification(Executable.Identifier);

            Executable.Identifier = Identifier;
            Executable.Description = Description;
            Executable.ExecutionDomain = ExecutionDomain;

            if (executableNode != null)
            {
                NodeItem communicationMappingNode = executableNode.Children.FirstOrDefault(
                    s => s.TypeId == TypeCache.Current.GetEntityTypeId(typeof(CommunicationMapping)));
                if ((communicationMappingNode != null) && (communicationMappingNode.IsSelected))
                {
                    // Deletes all existing communication mappings and imports this record's; each
                    // returned problem becomes an information message.
                    InternalizeCommunicationMappings(CommunicationMappings).ForEach(result.AddInformationMessage);
                }
                else
                {
                    // An unselected or absent node is passed to the hierarchy's own
                    // selection-change check instead of being imported.
                    executableNode.CheckIfUserHasDoneChildSelectionChanges(communicationMappingNode);
                }

                NodeItem hardwareMappingNode = executableNode.Children.FirstOrDefault(
                    s => s.TypeId == TypeCache.Current.GetEntityTypeId(typeof(HardwareMapping)));
                if ((hardwareMappingNode != null) && (hardwareMappingNode.IsSelected))
                {
                    foreach (var hardwareMappingRecord in HardwareMappings)
                    {
                        // Each record imports itself; a non-empty returned string is added as an
                        // information message and the loop continues.
                        string error = hardwareMappingRecord.Import(Executable);
                        if (!string.IsNullOrEmpty(error))
                        {
                            result.AddInformationMessage(error);
                        }
                    }
                }
                else
                {
                    executableNode.CheckIfUserHasDoneChildSelectionChanges(hardwareMappingNode);
                }
            }

            Executable.ReleaseModificationLock();
            return result;
        }

        /// <summary>
        /// First import stage. It finds or creates the Executable, copies the identity fields
        /// including ValidityStatus, and imports service mappings when their node is selected.
        /// </summary>
        public virtual ValidationResult Import(ExecutableGroup parent, NodeItem executableNode)
        {
            ServiceMapping mapping = null;

            var result = new ValidationResult(parent.Identifier + "-" + Identifier);
            Executable =
                SvcExecutionContext.Current.DataProvider.Where<Executable>(
                    "Identifier = ? AND Parent = ?", Identifier, parent).FirstOrDefault();
            if (Executable == null)
            {
                Executable = parent.CreateExecutable();
                IsNewExecutable = true;
            }
            else
            {
                // Only an Executable that already exists is locked here; a newly created one is
                // not.
                Executable.LockForModification(Executable.Identifier);
            }

            Executable.Identifier = Identifier;
            Executable.Description = Description;
            Executable.ExecutionDomain = ExecutionDomain;
            Executable.ValidityStatus = ValidityStatus;


            // Remembers the Executable's first existing service mapping so that incoming mappings
            // can be checked against its engine.
            if (Executable.ServiceMappings.Any())
            {
                mapping = Executable.ServiceMappings.First();
            }


            if (executableNode != null)
            {
                NodeItem serviceMappingNode = executableNode.Children.FirstOrDefault(
                    s => s.TypeId == TypeCache.Current.GetEntityTypeId(typeof(ServiceMapping)));
                if ((serviceMappingNode != null) && (serviceMappingNode.IsSelected))
                {
                    foreach (var serviceMapp in ServiceMappings)
                    {
                        // An incoming mapping for a different engine than the existing one stops
                        // the whole import. For example, an existing engine "A" and a record
                        // engine "B" add two messages and return at once, skipping later service
                        // mappings. A matching engine, or no existing mapping, lets the record
                        // import.
                        if ((mapping != null) && (serviceMapp.EngineIdentifier != mapping.Engine.Identifier))
                        {
                            var message = string.Format(CultureInfo.InvariantCulture, "Service Mapping is not overwritten for {0} - {1}, already exist.", serviceMapp.ServiceIdentifier, serviceMapp.EngineIdentifier);
                            result.AddInformationMessage(message);
                            result.AddInformationMessage(string.Format(CultureInfo.InvariantCulture, "Hence communication and hardware mappings are skipped."));
                            return result;
                        }

                        string error = serviceMapp.Import(Executable);
                        if (!string.IsNullOrEmpty(error))
                        {
                            result.AddInformationMessage(error);
                        }
                    }
                }
                else
                {
                    executableNode.CheckIfUserHasDoneChildSelectionChanges(serviceMappingNode);
                }

            }

            return result;
        }
        #endregion
    }
}
