/*
 * Declares the disk kind of IoDevice as a data-contract type. Each lifecycle override here only
 * forwards to IoDevice, so it behaves exactly like the base class. That covers event flushing,
 * reloading from another copy, deletion, and updates to the Parent, CommunicationPort and
 * TagContainer links.
 */
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Contracts;
using JaldeMex.ProcessExpert.Core.ChangePropagation;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.PropertyContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.CachingBase;

namespace JaldeMex.ProcessExpert.Vjc.Project {
 /// <summary><para>Represents the Disk IO device.</para></summary>
[DataContract(Name="DiskIoDevice", Namespace="JaldeMex.ProcessExpert.Vjc.Project")]
public partial class DiskIoDevice : IoDevice, IIdentifiable , ICommunicationMappingClient, ICachable {
	
	public override void FlushEventsQueue() {
		base.FlushEventsQueue();
		 
	}

	public override void Reload( object newValue ) {
		base.Reload(newValue);
	}

	public override void OnDelete() {
		 
		// Does no cleanup of its own before the base deletion runs.
		base.OnDelete();
	}

	public override void UpdateOneToOneRelationship( string relationship, long relatedObjectId ) {
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
	}
}}
