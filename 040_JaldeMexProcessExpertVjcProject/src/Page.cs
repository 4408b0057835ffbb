/*
 * Declares the drawing-page container as a data-contract type that derives from the project
 * Container and is marked IProgressable. Every lifecycle override here simply calls the base
 * implementation. That covers flushing events, reloading from another copy, deletion and
 * one-to-one relationship updates. So at this level a page adds no state or behaviour of its own,
 * and Container resolves any relationship name.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Contracts;
using JaldeMex.ProcessExpert.Core.ChangePropagation;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.PropertyContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project {
 /// <summary><para>Drawing page containing graphs, applications, etc.</para></summary>
[DataContract(Name="Page", Namespace="JaldeMex.ProcessExpert.Vjc.Project")]
public partial class Page : JaldeMex.ProcessExpert.Project.Container, IIdentifiable , IProgressable {
	
	public override void FlushEventsQueue() {
		base.FlushEventsQueue();
		 
	}

	public override void Reload( object newValue ) {
		base.Reload(newValue);
	}

	public override void OnDelete() {
		 
		// Does no cleanup of its own before the Container deletion runs.
		base.OnDelete();
	}

	public override void UpdateOneToOneRelationship( string relationship, long relatedObjectId ) {
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
	}
}}
