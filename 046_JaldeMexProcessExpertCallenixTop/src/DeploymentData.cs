/*
 * Records what one executable's last deployment changed. It holds whether that deployment was
 * full, plus modified and deleted pages keyed by long, facets and files. It also holds a link to
 * deployment info. The entity overrides do nothing beyond calling the Entity base.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Callenix.Topology
{
    /// <summary>
    /// Serialized as its Entity base is (a derived contract must match the base's IsReference).
    /// </summary>
    [DataContract(Name = "DeploymentData", Namespace = "JaldeMex.ProcessExpert.Callenix.Topology")]
    public class DeploymentData : Entity
    {
        [DataMember(Name = "ExecutableKey")]
        public long ExecutableKey { get; set; }

        [DataMember(Name = "DeploymentInformation")]
        public JaldeMex.ProcessExpert.Topology.DeploymentInfo DeploymentInformation { get; set; }

        [DataMember(Name = "FullDeploy")]
        public bool FullDeploy { get; set; }

        /// <summary>
        /// Each collection starts empty when the object is constructed. The setters still accept
        /// null, and that would break later Count checks. The serializer also does not run field
        /// initializers, so a member missing from the payload stays null.
        /// </summary>
        [DataMember(Name = "ModifiedPages")]
        public IDictionary<long, string> ModifiedPages { get; set; } = new Dictionary<long, string>();

        [DataMember(Name = "DeletedPages")]
        public IDictionary<long, string> DeletedPages { get; set; } = new Dictionary<long, string>();

        [DataMember(Name = "ModifiedFacets")]
        public IList<string> ModifiedFacets { get; set; } = new List<string>();

        [DataMember(Name = "DeletedFacets")]
        public IList<string> DeletedFacets { get; set; } = new List<string>();

        [DataMember(Name = "ModifiedFiles")]
        public IList<string> ModifiedFiles { get; set; } = new List<string>();

        [DataMember(Name = "DeletedFiles")]
        public IList<string> DeletedFiles { get; set; } = new List<string>();

        /// <summary>
        /// Does the same thing as assigning the DeploymentInformation property.
        /// </summary>
        public void UpdatedeploymentInfo(JaldeMex.ProcessExpert.Topology.DeploymentInfo deploymentInformation)
        {
            this.DeploymentInformation = deploymentInformation;
        }

        /// <summary>
        /// This and the overrides below only forward to Entity, so they keep the base behaviour
        /// unchanged.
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
    }
}
