/*
 * Represents a logical connection point that links one Ethernet socket to one logical Ethernet
 * network. Both links are keyed references exposed as read-only properties. Reload copies both
 * keys from a template of the same type through UpdateOneToOneRelationship, which raises a change
 * notification for each link that actually changes. The type is serialized by value rather than as
 * a shared reference.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using JaldeMex.ProcessExpert.LocalizationService;
    using System;
    using System.ComponentModel;
    using JaldeMex.ProcessExpert.IsaXml;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Utility;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region LogicalConnectionPoint
	[DataContract(IsReference = false, Name = "LogicalConnectionPoint", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class LogicalConnectionPoint : Entity
	{

		#region Instance Variables
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "CommunicationSocket")]
		private Reference<EthernetSocket> _communicationsocket;
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "Network")]
		private Reference<LogicalEthernetNetwork> _network;
		#endregion

		#region Properties
		public EthernetSocket CommunicationSocket
		{
			// Yields null when the reference object itself is absent; both link getters follow
			// this rule.
			get { return (_communicationsocket != null) ? _communicationsocket.Value : default(EthernetSocket); }
		}
		public LogicalEthernetNetwork Network
		{
			get { return (_network != null) ? _network.Value : default(LogicalEthernetNetwork); }
		}
		#endregion

		#region Event Handlers
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);

			LogicalConnectionPoint template = newValue as LogicalConnectionPoint;
			if (template != null)
			{
				// Both template references are dereferenced without a check, so a template must
				// carry a socket reference and a network reference. Each link notifies on its own,
				// so a reload can raise zero, one or two notifications.
				UpdateOneToOneRelationship("CommunicationSocket", template._communicationsocket.Key);
				UpdateOneToOneRelationship("Network", template._network.Key);
			}
		}

		public override void OnDelete()
		{
			base.OnDelete();
		  }

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			// Names are compared ordinally without regard to case. "communicationsocket" updates
			// the socket, "NETWORK" updates the network, and any other name is passed to the base
			// class.
			if (String.Compare(relationship, "CommunicationSocket", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (_communicationsocket.Update(relatedObjectId))
				{
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
				}
			}
			else if (String.Compare(relationship, "Network", StringComparison.OrdinalIgnoreCase) == 0)
			{
				// A notification is raised only when Update reports that the stored key changed.
				// Sending the same key again is silent.
				if (_network.Update(relatedObjectId))
				{
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
				}
			}
			else
				base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
		#endregion

		#region Methods

		#endregion

	}
	#endregion


}
