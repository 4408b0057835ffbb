/*
 * Lists the communication modules for a deployable. It prefers modules read from the deployable's
 * communication module XML file and falls back to the keys of ServiceMappedEngine's communication
 * module map. Execute casts Target to IDeployable and parses the file through
 * ParseCommunicationModule. It consults the engine only when parsing yields nothing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Get the available communication modules from ident profile. If not found return controller 
    /// modules from managed profile.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetCommunicationModulesFromBuiltProfile : QueryInfo
    {
        [DataMember]
        public IEngine ServiceMappedEngine { get; set; }

        public override Result Execute()
        {
            List<CommunicationModuleInfo> moduleNames = ParseCommunicationModule(((IDeployable)Target).CommunicationModuleFileInfo);
            // The list is empty both when the deployable has no file and when the file holds no
            // Module elements. In either case the engine's modules are used, so
            // ServiceMappedEngine must be set.
            if (moduleNames.Count == 0)
            {
                moduleNames.AddRange(ServiceMappedEngine.CommunicationModules.Keys);   
            }
            return new ResultObject<List<CommunicationModuleInfo>> {IsSuccess = true, Result = moduleNames };
        }

        private static List<CommunicationModuleInfo> ParseCommunicationModule(FileInfo communicationModuleFileInfo)
        {
            var moduleInfoList = new List<CommunicationModuleInfo>();
            if (communicationModuleFileInfo != null)
            {
                // The reader from OpenText is disposed once the document is loaded, so the file
                // handle is released.
                XElement controllerModuleElement;
                using (var reader = communicationModuleFileInfo.OpenText())
                {
                    controllerModuleElement = XElement.Load(reader);
                }

                // Descendants matches Module elements at any depth below the root, not only direct
                // children.
                foreach (var controllerModuleCandidate in controllerModuleElement.Descendants("Module"))
                {
                    // Each Module element needs both ModuleName and IPAddress attributes, since a
                    // missing attribute makes Attribute return null and Value throw. ModuleName
                    // becomes NetworkInterfaceName and IPAddress becomes Address.
                    var moduleName = controllerModuleCandidate.Attribute("ModuleName").Value;
                    var ipAddress = controllerModuleCandidate.Attribute("IPAddress").Value;
                    moduleInfoList.Add(new CommunicationModuleInfo {Address = ipAddress, NetworkInterfaceName = moduleName});
                }
            }
            return moduleInfoList;
        }
    }
}
