/*
 * An Entity subtype that also implements IApplicationReportData and ICachable. Each override here
 * only calls the base method, so its behaviour is exactly that of Entity.
 */
namespace JaldeMex.ProcessExpert.Application.Extension
{
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.CachingBase;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Systems.ReportGeneration;
    
    /// <summary>
    /// IsReference=true makes the serializer write each instance once and refer to it by id after
    /// that. Shared references stay shared after deserialization, and cycles can be serialized.
    /// </summary>
    [DataContract(Namespace="JaldeMex.ProcessExpert.Application.Extension", IsReference=true, Name="ApplicationReportData")]
    public class ApplicationReportData : Entity, IApplicationReportData, ICachable
    {
        #region Methods
        /// <summary>
        /// Passes straight to the base class. Any extra work added here should keep the base call.
        /// </summary>
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }
        public override void Reload(object newValue)
        {
            base.Reload(newValue);
        }
        public override void OnDelete()
        {
            base.OnDelete();
        }
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
        #endregion
    }
}
