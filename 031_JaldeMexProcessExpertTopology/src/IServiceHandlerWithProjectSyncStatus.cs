using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;
using JaldeMex.ProcessExpert.Data.Attribute;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Interface to define a service handler with project sync status
    /// </summary>
    [DataInterface]
    [Persistible]
    public interface IServiceHandlerWithProjectSyncStatus
    {
        /// <summary>
        /// Gets or sets IsControlProjectRequireUpdate string.
        /// true means: 'Update [project] and redeploy' 
        /// false means 'Nothing to update'
        /// </summary>
        [DataMember]
        string ControlProjectRequireUpdate
        {
            // Stored as text rather than bool; the summary gives the meaning of true and false, so
            // writers should keep to those two values.
            get;
            // Serialized member, so existing projects carry this text and readers must handle
            // whatever was stored.
            set;
        }
    }
}
