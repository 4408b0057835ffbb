/*
 * A serializable query whose only data beyond the base query info is one engine reference.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.Vjc.Executable.Queries
{
    [DataContract(Name = "GetIoDeviceServerCommunicationResources", Namespace = "JaldeMex.ProcessExpert.Vjc.Executable.Queries")]
    public class GetIoDeviceServerCommunicationResources : QueryInfo
    {
        /// <summary>
        /// Written under the member name ServiceMappedEngine and left null when never set.
        /// </summary>
        private IEngine _servicemappedengine;

        [DataMember(Name = "ServiceMappedEngine")]
        public IEngine ServiceMappedEngine
        {
            get { return _servicemappedengine; }
            set { _servicemappedengine = value; }
        }
    }
}
