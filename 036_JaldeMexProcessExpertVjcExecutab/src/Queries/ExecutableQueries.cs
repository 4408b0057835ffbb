/*
 * Answers questions about a Vjc executable, its device or its mapped engine for the caller: each
 * query casts Target, reads service mappings, Ethernet connections or project content, and returns
 * a result. IsExecutableDeployed and LoadDownloadProjectFiles read VjcExecutable data.
 * IsSupportedCommunicationResource and GetIoDeviceServerCommunicationResources both use
 * VjcExecutable.GetCommunicationResourcesInConnectedNetwork to find the IoDeviceServer resources
 * reachable from ServiceMappedEngine. Every query sets IsSuccess to true, so a negative answer is
 * carried in the payload rather than as a failure. The DataMember properties must be set before
 * Execute runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Executable;
using JaldeMex.ProcessExpert.Executable.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Topology;
using JaldeMex.ProcessExpert.Callenix.Topology;
using JaldeMex.ProcessExpert.Vjc.Executable.Transient;
using JaldeMex.ProcessExpert.Vjc.Project;
using JaldeMex.ProcessExpert.Vjc.Repository;

namespace JaldeMex.ProcessExpert.Vjc.Executable.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Executable.Queries")]
    public class IsExecutableDeployed : QueryInfo
    {
        /// <summary>
        /// Selects which deployment rule Execute applies: true checks that any deployment of this
        /// executable is recorded, false checks that it is the last deployed one.
        /// </summary>
        [DataMember]
        public bool IsDeploy { get; set; }

        /// <summary>
        /// Walks the mappings and sets status from each supervision service it meets, stopping at
        /// the first that passes. With IsDeploy true, the executable must be Built, have an
        /// incremental deployment entry for its key, and the service must have a LastDeployed
        /// record. With IsDeploy false, LastDeployed must be this executable's key and
        /// DeployChangesModifiedFacetPageRule must accept execVersion, which may be null here.
        /// </summary>
        public override Result Execute()
        {
            bool status = false;
            var executable = Target as VjcExecutable;
            foreach (var mapping in executable.ServiceMappings)
            {
                // Mappings with no engine, or whose handler is not a SupervisionService, are
                // skipped and leave status unchanged.
                var supervisionService = mapping.Engine != null ? mapping.ServiceHandler as SupervisionService : null;
                if (supervisionService != null && supervisionService.IncrementalDeploymentInformation != null)
                {
                    // Matches on ExecutableKey; gives null when this executable has no incremental
                    // entry on that service.
                    var execVersion = supervisionService.IncrementalDeploymentInformation.FirstOrDefault(p => p.ExecutableKey == executable.Key);
                    if (IsDeploy)
                    {
                        status = executable.BuiltState == BuiltState.Built && execVersion != null && supervisionService.DeploymentInfo != null && supervisionService.DeploymentInfo.LastDeployed != null;
                    }
                    else
                    {
                        status = executable.BuiltState == BuiltState.Built && supervisionService.DeploymentInfo != null && supervisionService.DeploymentInfo.LastDeployed != null && supervisionService.DeploymentInfo.LastDeployed.Key == executable.Key
                            && supervisionService.DeployChangesModifiedFacetPageRule(execVersion);
                    }
                    // Stopping at the first pass keeps a later failing mapping from overwriting a
                    // true status.
                    if (status)
                    {
                        break;
                    }
                }
            }

            // With no qualifying mappings, status keeps its initial false and the query still
            // reports success.
            var result = new ResultValue<bool> { IsSuccess = true, Result = status };
            return result;
        }
    }
}

namespace JaldeMex.ProcessExpert.Vjc.Executable.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Executable.Queries")]
    public class IsSupportedCommunicationResource : QueryInfo
    {
        [DataMember]
        public IEngine ServiceMappedEngine { get; set; }

        /// <summary>
        /// The check runs only when the engine implements IEthernetRoot; otherwise the mapper is
        /// returned with IsServiceSupported at its default. Only the device's first IoDeviceServer
        /// is tested because the loop breaks after one pass. For example, a device with servers A
        /// then B, where only B is in the engine's network, yields false.
        /// </summary>
        public override Result Execute()
        {
            var device = (Device)Target;
            var resultEntity = new EngineCommunicationResourceMapper();
            var ethernetRoot = ServiceMappedEngine as IEthernetRoot;
            if (ethernetRoot != null)
            {
                var commResourceInNetwork = VjcExecutable.GetCommunicationResourcesInConnectedNetwork<IoDeviceServer>(ServiceMappedEngine);
                var supportedCommResources = device.AllCommunicationResources.OfType<IoDeviceServer>();
                foreach (var commResource in supportedCommResources)
                {
                    resultEntity.IsServiceSupported = commResourceInNetwork.Contains(commResource);
                    break;
                }
            }

            var result = new ResultObject<EngineCommunicationResourceMapper> { Result = resultEntity, IsSuccess = true };
            return result;
        }
    }
}

namespace JaldeMex.ProcessExpert.Vjc.Executable.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Executable.Queries")]
    public class GetIoDeviceServerCommunicationResources : QueryInfo
    {
        /// <summary>
        /// Gets or sets the engine.
        /// </summary>
        /// <value>
        /// The engine.
        /// </value>
        [DataMember]
        public IEngine ServiceMappedEngine { get; set; }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>
        /// The result of the executed query
        /// </returns>
        public override Result Execute()
        {
            // Engines that are not EthernetBaseEntity contribute an empty network list.
            var engine = ServiceMappedEngine as EthernetBaseEntity;                                                         
            var networks = new List<LogicalEthernetNetwork>();
            if (engine != null)
            {
                // Sockets with no connected network are dropped. A network reached through two
                // sockets is added twice, since no Distinct is applied here.
                foreach (var network in engine.EthernetSockets.Select(socket => socket.ConnectedNetwork).Where(network => network != null))
                {
                    networks.Add(network);
                }
            }

            // Distinct removes resources found through more than one path, so each appears in only
            // one group once.
            var devices = VjcExecutable.GetCommunicationResourcesInConnectedNetwork<IoDeviceServer>(ServiceMappedEngine).Distinct();

            // Port info is gathered only for StationNode engines; every other engine gets null
            // SimulatorPorts in each mapper.
            IDictionary<ServiceHandler, string> simulatorPorts = null;
            if (ServiceMappedEngine is StationNode)
            {
                simulatorPorts = VjcExecutable.GetServiceHandlersPortInfo(ServiceMappedEngine);
            }

            // One mapper is built per root entity of a resource's parent. For example, three
            // servers under two root entities give two mappers. All mappers share the same
            // networks list and port dictionary instances.
            var commResources =
                devices.GroupBy(resource => resource.Parent.RootEntity)
                    .Select(
                        resource =>
                        new EngineCommunicationResourceMapper
                            {
                                Engine = resource.Key,
                                CommunicationResources = resource.ToList(),
                                LogicalEthernetNetworks = networks,
                                SimulatorPorts = simulatorPorts
                            }).ToList();

            var result = new ResultObject<List<EngineCommunicationResourceMapper>>
                             {
                                 Result = commResources,
                                 IsSuccess = true
                             };
            return result;
        }
    }
}

namespace JaldeMex.ProcessExpert.Vjc.Executable.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Executable.Queries")]
    public class LoadDownloadProjectFiles : QueryInfo
    {
        /// <summary>
        /// Builds the download list in a fixed order: the executable content first, then OFS config
        /// files, local includes, and global includes. Local includes that are sub-project
        /// LocalProjectContent get an empty FileName; all other includes use "project.ctz".
        /// </summary>
        public override Result Execute()
        {
            var executable = (VjcExecutable)Target;
            VjcProject project = executable.Project;
            var files = new List<DownloadProjectFile>()
                            {
                                new DownloadProjectFile
                                    {
                                        ContentName = executable.ProjectExecutableName,
                                        ContentKey = executable.Content.Key,
                                        ContentType = "Executable"
                                    }
                            };

            var fileName = string.Empty;
            foreach (var fileInfo in executable.OfsContent.FilesInfo)
            {
                // OFS identifiers are expected to start with the engine key followed by an
                // underscore; identifiers with no underscore are skipped.
                var keyArray = fileInfo.Identifier.Split('_');
                if (keyArray.Count() < 2)
                {
                    continue;
                }

                fileName = fileInfo.Identifier;
                long key;
                // A prefix that is not a whole number cannot be an engine key, so the file is
                // skipped.
                var isParsable = long.TryParse(keyArray[0], out key);
                if (!isParsable)
                {
                    continue;
                }

                // Only IoServer mappings are searched, and the mapped engine's Key must equal the
                // parsed prefix; a file with no such engine is left out.
                var ioMappings = executable.ServiceMappings.Where(mapping => mapping.PeService is IoServer);
                var mappedEngine = ioMappings
                    .Where(iomap => iomap.Engine != null && iomap.Engine.Key == key)
                    .Select(iomap => iomap.Engine)
                    .FirstOrDefault();

                if (mappedEngine == null)
                {
                    continue;
                }

                // Replace swaps every occurrence of the key text, not just the prefix. For
                // example, "42_cfg" with engine 42 named EngA becomes "EngA_cfg", and "42_cfg42"
                // becomes "EngA_cfgEngA".
                files.Add(new DownloadProjectFile
                              {
                                  ContentName = fileName.Replace(mappedEngine.Key.ToString(), mappedEngine.Identifier),
                                  ContentKey = fileInfo.ContentKey,
                                  System = executable.OfsContent.Database,
                                  FileName = fileInfo.Identifier,
                                  ContentType = "OFSConfig"
                              });
            }

            // Local includes
            files.AddRange(project.LocalIncludes.Select(localInclude => new DownloadProjectFile
                                                                            {
                                                                                ContentName = localInclude.Identifier,
                                                                                ContentKey = localInclude.Key,
                                                                                System = localInclude.Database,
                                                                                FileName = (localInclude is LocalProjectContent &&
                                                                                           (localInclude as LocalProjectContent).IsSubProjectInclude) ?
                                                                                           string.Empty : "project.ctz",
                                                                                ContentType = "Include"
                                                                            }));

            // Global includes
            files.AddRange(project.GlobalIncludes.Select(globalInclude => new DownloadProjectFile
            {
                ContentName = globalInclude.Content.Identifier,
                ContentKey = globalInclude.Content.Key,
                System = globalInclude.Content.Database,
                FileName = "project.ctz",
                ContentType = "Include"
            }));

            var result = new ResultObjectList<DownloadProjectFile>
            {
                Result = files,
                IsSuccess = true
            };
            return result;
        }
    }
}
