/*
 * Extends CommunicationSocket with a serialized subnet mask string and a one-to-one link to a
 * LogicalConnectionPoint held as a key wrapper. Reload refreshes the base state, relinks the
 * connection point when the incoming socket carries a wrapper, then copies the mask through its
 * notifying setter. The link changes only through UpdateOneToOneRelationship.
 */
using System;
using JaldeMex.ProcessExpert.Data;
using System.ComponentModel;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Patterns.Instantiation;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.CachingBase;

namespace JaldeMex.ProcessExpert.Topology
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology", Name = "EthernetSocket")]
    public class EthernetSocket : CommunicationSocket
    {
        [DataMember(Name = "ConnectionPoint")]
        private Reference<LogicalConnectionPoint> _connectionpoint;
        public LogicalConnectionPoint ConnectionPoint
        {
            // Null until a wrapper is deserialized or created by the first relationship update.
            get { return (_connectionpoint != null)?_connectionpoint.Value:null; }
        }
        /// <summary>
        /// The mask is kept as text and never parsed or validated, so any string, including null,
        /// is accepted.
        /// </summary>
        private string _subnetmask;
		[DataMember(Name = "SubnetMask")]
		public string SubnetMask 
		{
            get { return _subnetmask; }
            internal set 
            {
                if(_subnetmask != value)
                {
                    _subnetmask = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("SubnetMask"));
                }
            }
		}
 
        public override void FlushEventsQueue()
		{
            base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
            base.Reload(newValue);
			var newObject = newValue as EthernetSocket;
			if(newObject != null)
            {
                // Only read the incoming Key when the incoming wrapper was set.
                if(newObject._connectionpoint != null)
                    UpdateOneToOneRelationship("ConnectionPoint", newObject._connectionpoint.Key);
				SubnetMask = newObject.SubnetMask;
			}
		}

		public override void OnDelete()
		{
            base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
            if(string.Compare(relationship, "ConnectionPoint", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Creating the wrapper on demand lets a socket with no prior link accept one.
                if(_connectionpoint == null)
                    _connectionpoint = new Reference<LogicalConnectionPoint>(0);
                if(_connectionpoint.Update(relatedObjectId))
                {
                    // The notification is named after the relationship argument as passed; nothing
                    // is raised when Update returns false.
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
            }
            else
                base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
		}
}
