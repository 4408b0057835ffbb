using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Query for getting all deployed project containers within the execution service context.
    /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetDeployedProjectContainers : QueryInfo
    {
        /// <summary>
        /// Gets or sets the execution service.
        /// </summary>
        /// <value>The execution service.</value>
        [DataMember]
        public IExecutionService ExecutionService { get; set; }

        /// <summary>
        /// Fetches the deployed project folder container information.
        /// </summary>
        /// <returns>The result contains operation status and the requested data.</returns>
        public override Result Execute()
        {
            // ExecutionService must be set before Execute runs; the result always reports success
            // and carries whatever list comes back.
            var projectContainers = ExecutionService.FetchDeployedProjectFolderContainerInfo();
            return new ResultObject<IList<FolderChildren>>()
            {
                IsSuccess = true,
                Result = projectContainers
            };
        }
    }
}
