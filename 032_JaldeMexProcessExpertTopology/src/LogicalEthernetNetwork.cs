/*
 * Represents a logical Ethernet network that points at one TopologyInstance and holds a collection
 * of LogicalConnectionPoint references. Flush, reload and delete each handle the base state first
 * and then the ConnectionPoints collection, except delete, which clears the connection points
 * before calling the base. Reload takes a template network, repoints ReferenceInstance by key and
 * applies the template's connection points to the existing collection.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using JaldeMex.ProcessExpert.LocalizationService;
    using System;
    using System.ComponentModel;
    using JaldeMex.ProcessExpert.IsaXml;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.CachingBase;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Utility;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region LogicalEthernetNetwork
	[DataContract(IsReference = false, Name = "LogicalEthernetNetwork", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class LogicalEthernetNetwork : TopologyRootEntity, IIdentifiable, ITemplatizedTopologyEntity, ITopologyEntity, ICachable
	{

		#region Instance Variables
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "ReferenceInstance")]
		private Reference<TopologyInstance> _referenceinstance;
		#endregion

		#region Properties
		public TopologyInstance ReferenceInstance
		{
			// Returns null when there is no reference object. Otherwise the value is resolved from
			// the reference.
			get { return (_referenceinstance != null) ? _referenceinstance.Value : default(TopologyInstance); }
		}
		private References<LogicalConnectionPoint> _connectionpoints;
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "ConnectionPoints")]
		public References<LogicalConnectionPoint> ConnectionPoints
		{
			get { return _connectionpoints; }
			internal set 
			{
				// A notification is raised only for a different collection instance.
				if (_connectionpoints != value)
				{
					_connectionpoints = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ConnectionPoints"));

				}
			}
		}
		#endregion

		#region Event Handlers
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
			// ConnectionPoints must be non-null here, since it is flushed without a check.
			ConnectionPoints.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);

			LogicalEthernetNetwork template = newValue as LogicalEthernetNetwork;
			if (template != null)
			{
				// Assumes the template has a non-null ReferenceInstance reference. A notification
				// follows only if the key really changes.
				UpdateOneToOneRelationship("ReferenceInstance", template._referenceinstance.Key);
				// Changes are applied to the current collection rather than replacing it, so the
				// ConnectionPoints setter and its notification are bypassed.
				ConnectionPoints.ApplyChanges(template._connectionpoints);
			}
		}

		public override void OnDelete()
		{
			// The point references are released before the base deletion, while this network is
			// still intact.
			ConnectionPoints.ClearReferences();
			base.OnDelete();
		  }

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			// The match ignores case, and the event name is the string exactly as the caller
			// passed it.
			if (String.Compare(relationship, "ReferenceInstance", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (_referenceinstance.Update(relatedObjectId))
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
