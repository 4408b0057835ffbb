/*
 * Declares the project's server events as a record container that is also IProgressable. Its
 * lifecycle overrides add nothing of their own. Event flushing, reload from another copy, deletion
 * and one-to-one relationship updates all run the VjcRecordContainer logic unchanged, so that
 * class manages whatever state or children the object has.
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

namespace JaldeMex.ProcessExpert.Vjc.Project {
 /// <summary><para>Represents the ServerEvents of the Project.</para></summary>
[DataContract(Name="ServerEvents", Namespace="JaldeMex.ProcessExpert.Vjc.Project")]
public partial class ServerEvents : VjcRecordContainer, IIdentifiable , IProgressable {
	
	public override void FlushEventsQueue() {
		base.FlushEventsQueue();
		 
	}

	public override void Reload( object newValue ) {
		base.Reload(newValue);
	}

	public override void OnDelete() {
		 
		// No cleanup happens here before the base deletion.
		base.OnDelete();
	}

	public override void UpdateOneToOneRelationship( string relationship, long relatedObjectId ) {
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
	}
}}
