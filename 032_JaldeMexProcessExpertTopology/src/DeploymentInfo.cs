/*
 * Records the state of one deployment: signatures, hardware identity, four timestamps, and
 * one-to-one links to a DeploymentMetadata, an IDeployable and a LocalContent. The links are
 * stored as key wrappers and exposed through getters that return null when no wrapper exists.
 * Reload runs the base reload, then takes links and values from an incoming DeploymentInfo in a
 * fixed order. UpdateOneToOneRelationship routes each link name, matched case-insensitively, to
 * its wrapper and passes unknown names to Entity.
 */
using System;
using JaldeMex.ProcessExpert.Data;
using System.ComponentModel;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Patterns.Instantiation;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Repository;

namespace JaldeMex.ProcessExpert.Topology
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology", Name = "DeploymentInfo")]
    public class DeploymentInfo : Entity
    {
        /// <summary>
        /// The string and int setters here compare with != and notify only when the value really
        /// changes. The same rule applies to SafeSignature, HardwareIdentifier and HardwareAddress.
        /// </summary>
        private string _targetsignature;
		[DataMember(Name = "TargetSignature")]
		public string TargetSignature 
		{
            get { return _targetsignature; }
            internal set 
            {
                if(_targetsignature != value)
                {
                    _targetsignature = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("TargetSignature"));
                }
            }
		}
 
        private string _safesignature;
		[DataMember(Name = "SafeSignature")]
		public string SafeSignature 
		{
            get { return _safesignature; }
            internal set 
            {
                if(_safesignature != value)
                {
                    _safesignature = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("SafeSignature"));
                }
            }
		}
 
        /// <summary>
        /// This is an int with no range check; zero is just the default for a new instance.
        /// </summary>
        private int _hardwareidentifier;
		[DataMember(Name = "HardwareIdentifier")]
		public int HardwareIdentifier 
		{
            get { return _hardwareidentifier; }
            internal set 
            {
                if(_hardwareidentifier != value)
                {
                    _hardwareidentifier = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HardwareIdentifier"));
                }
            }
		}
 
        private string _hardwareaddress;
		[DataMember(Name = "HardwareAddress")]
		public string HardwareAddress 
		{
            get { return _hardwareaddress; }
            internal set 
            {
                if(_hardwareaddress != value)
                {
                    _hardwareaddress = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HardwareAddress"));
                }
            }
		}
 
        private DateTime _deploymentdatetime;
		[DataMember(Name = "DeploymentDateTime")]
		public DateTime DeploymentDateTime 
		{
            get { return _deploymentdatetime; }
            internal set 
            {
                // The DateTime setters skip the equality check, so every assignment notifies. A
                // Reload that copies identical timestamps still raises four events, one per
                // timestamp property.
                _deploymentdatetime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("DeploymentDateTime"));
            }
		}
 
        private DateTime _executiondatetime;
		[DataMember(Name = "ExecutionDateTime")]
		public DateTime ExecutionDateTime 
		{
            get { return _executiondatetime; }
            internal set 
            {
                _executiondatetime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ExecutionDateTime"));
            }
		}
 
        private DateTime _editonlinedatetime;
		[DataMember(Name = "EditOnlineDateTime")]
		public DateTime EditOnlineDateTime 
		{
            get { return _editonlinedatetime; }
            internal set 
            {
                _editonlinedatetime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("EditOnlineDateTime"));
            }
		}
 
        private DateTime _syncdatetime;
		[DataMember(Name = "SyncDateTime")]
		public DateTime SyncDateTime 
		{
            get { return _syncdatetime; }
            internal set 
            {
                _syncdatetime = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SyncDateTime"));
            }
		}
 
        /// <summary>
        /// The link is serialized as a key wrapper under Metadata. The getter below has no
        /// DataMember and only reads through the wrapper.
        /// </summary>
        [DataMember(Name = "Metadata")]
        private Reference<DeploymentMetadata> _metadata;
        public DeploymentMetadata Metadata
        {
            get { return (_metadata != null)?_metadata.Value:null; }
        }
        
        /// <summary>
        /// The link is typed by the IDeployable interface, so the related object may be any type
        /// implementing it; only the wrapper is serialized.
        /// </summary>
        [DataMember(Name = "LastDeployed")]
        private Reference<IDeployable> _lastdeployed;
        public IDeployable LastDeployed
        {
            get { return (_lastdeployed != null)?_lastdeployed.Value:null; }
        }
        
        [DataMember(Name = "DeployedContent")]
        private Reference<LocalContent> _deployedcontent;
        public LocalContent DeployedContent
        {
            get { return (_deployedcontent != null)?_deployedcontent.Value:null; }
        }
        
        public override void FlushEventsQueue()
		{
            base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
            base.Reload(newValue);
			// For null or any other runtime type the cast gives null, and only the base reload
			// takes effect.
			var newObject = newValue as DeploymentInfo;
			if(newObject != null)
            {
                // Relationships are refreshed before and after the scalar values, so listeners may
                // see Metadata and LastDeployed change before the signatures do. Each call reads
                // Key from the incoming wrapper and is skipped when that wrapper is absent.
                if(newObject._metadata != null)
                    UpdateOneToOneRelationship("Metadata", newObject._metadata.Key);
                if(newObject._lastdeployed != null)
                    UpdateOneToOneRelationship("LastDeployed", newObject._lastdeployed.Key);
				// The signatures and hardware fields are copied as whole values. A null in the
				// incoming object overwrites a present value here and raises a notification.
				TargetSignature = newObject.TargetSignature;
				SafeSignature = newObject.SafeSignature;
				HardwareIdentifier = newObject.HardwareIdentifier;
				HardwareAddress = newObject.HardwareAddress;
				DeploymentDateTime = newObject.DeploymentDateTime;
				ExecutionDateTime = newObject.ExecutionDateTime;
				EditOnlineDateTime = newObject.EditOnlineDateTime;
				SyncDateTime = newObject.SyncDateTime;
                // With no incoming wrapper, the current DeployedContent link is kept rather than
                // cleared. Because this runs last, its notification follows those of the
                // timestamps.
                if(newObject._deployedcontent != null)
                    UpdateOneToOneRelationship("DeployedContent", newObject._deployedcontent.Key);
			}
		}

		public override void OnDelete()
		{
            base.OnDelete();
		}

		/// <summary>
		/// Recognizes three link names, checked in the order Metadata, LastDeployed,
		/// DeployedContent. The first case-insensitive match wins, and any other name goes to
		/// Entity's override.
		/// </summary>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
            if(string.Compare(relationship, "Metadata", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                if(_metadata.Update(relatedObjectId))
                {
                    // Raises the notification under the caller's spelling of the name, and only
                    // when Update returns true.
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
            }
            else if(string.Compare(relationship, "LastDeployed", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Follows the same rule as Metadata: for example, a call with "lastdeployed"
                // updates this link and notifies under "lastdeployed".
                if(_lastdeployed.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
            }
            else if(string.Compare(relationship, "DeployedContent", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Follows the same update-then-notify rule for the deployed content link.
                if(_deployedcontent.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
            }
            else
                base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
		}
}
