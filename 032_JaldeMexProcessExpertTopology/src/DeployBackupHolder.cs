/*
 * Stores a deployment information key and a one-to-one link to a LocalContent entity, and
 * serializes both. Reload refreshes the base entity, copies the key through its notifying setter,
 * then relinks the content by key. The link changes only through UpdateOneToOneRelationship, which
 * matches its name case-insensitively and passes other names on to Entity.
 */
using System;
using JaldeMex.ProcessExpert.Data;
using System.ComponentModel;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Patterns.Instantiation;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Repository;

namespace JaldeMex.ProcessExpert.Topology
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology", Name = "DeployBackupHolder")]
    public class DeployBackupHolder : Entity
    {
        /// <summary>
        /// This is a plain number, not a link: nothing here resolves it to an object, and a
        /// notification fires only when the number changes.
        /// </summary>
        private long _deploymentinformationkey;
		[DataMember(Name = "DeploymentInformationKey")]
		public long DeploymentInformationKey 
		{
            get { return _deploymentinformationkey; }
            internal set 
            {
                if(_deploymentinformationkey != value)
                {
                    _deploymentinformationkey = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DeploymentInformationKey"));
                }
            }
		}
 
        [DataMember(Name = "DeployTemporaryContent")]
        private Reference<LocalContent> _deploytemporarycontent;
        public LocalContent DeployTemporaryContent
        {
            // Null until a wrapper arrives by deserialization or is created by the first
            // relationship update.
            get { return (_deploytemporarycontent != null)?_deploytemporarycontent.Value:null; }
        }
        
        public override void FlushEventsQueue()
		{
            base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
            base.Reload(newValue);
			var newObject = newValue as DeployBackupHolder;
			if(newObject != null)
            {
				// The key is copied before the content link, so its notification comes first.
				DeploymentInformationKey = newObject.DeploymentInformationKey;
                // The relationship is updated only when the incoming object has a reference wrapper.
                if(newObject._deploytemporarycontent != null)
                    UpdateOneToOneRelationship("DeployTemporaryContent", newObject._deploytemporarycontent.Key);
			}
		}

		public override void OnDelete()
		{
            base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
            if(string.Compare(relationship, "DeployTemporaryContent", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Created on demand so a holder without a wrapper can still be linked.
                if(_deploytemporarycontent == null)
                    _deploytemporarycontent = new Reference<LocalContent>(0);
                if(_deploytemporarycontent.Update(relatedObjectId))
                {
                    // Notifies under the relationship name as passed, and only when Update returns
                    // true.
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
            }
            else
                base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
		}
}
