using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Systems;

namespace JaldeMex.ProcessExpert.Topology.Queries
{
    /// <summary>
    /// The query to find out the system offline security.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Queries")]
    public class IsSystemOfflineSecurityEnabled : QueryInfo
    {
        /// <summary>
        /// Execute to find out the system offline security.
        /// </summary>
        /// <returns></returns>
        public override Result Execute()
        {
            // The result stays at its default false when the target is not an Entity or no system
            // is found for its database namespace.
            var isEnabled = new ResultValue<bool>();
            var entity = Target as Entity;
            if (entity != null)
            {
                // The system is looked up through the entity's database namespace, so entities in
                // different databases may report different settings.
                var system = entity.Database.GetSystemFromNamespace();
                if (system != null)
                    isEnabled.Result = system.IsSystemOfflineSecurityEnabled();    
            }            
            return isEnabled;
        }
    }
}
