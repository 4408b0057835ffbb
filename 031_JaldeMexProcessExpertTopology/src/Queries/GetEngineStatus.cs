using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// Defines the sync query with subservices required for sync with hmis.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class GetEngineStatus : QueryInfo
    {
        /// <summary>
        /// Gets or sets the engine status.
        /// </summary>
        /// <value>The engine status.</value>
        [DataMember]
        public IEngine Engine { get; set; }

        /// <summary>
        /// Passed unchanged to GetEngineInfo to pick the engine to query.
        /// </summary>
        [DataMember]
        public string HardwareAddress { get; set; }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            // The target must implement IDeploymentService; the false argument is passed as given.
            var engineStatusInfo = ((IDeploymentService)Target).GetEngineInfo(HardwareAddress, false);
            // Rolls back the caller's service transaction on the engine's database after reading,
            // so this read leaves no pending changes; Engine must be set.
            SvcExecutionContext.Current.RollbackServiceTransaction(Engine.Database, SvcExecutionContext.Current.Info.CallerId); 
            return new ResultObject<EngineInformation> { Result = engineStatusInfo, IsSuccess = true }; 
        }
    }
}
