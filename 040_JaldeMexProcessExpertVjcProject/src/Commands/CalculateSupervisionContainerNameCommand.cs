using System.Collections.Generic;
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
using JaldeMex.ProcessExpert.Commands.Factories;
using JaldeMex.ProcessExpert.Application.Factories;
using JaldeMex.ProcessExpert.Commands.Feedback;
using JaldeMex.ProcessExpert.Commands;
using JaldeMex.ProcessExpert.Commands.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Repository.PersistenceAndCompare;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.Presentation;
using JaldeMex.ProcessExpert.Super;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands.Feedbacks;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands {
/// <summary>CalculateSupervisionContainerNameCommand.</summary>
[DataContract(Name="CalculateSupervisionContainerNameCommand", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
public partial class CalculateSupervisionContainerNameCommand : StaticTargetCommand {
	   
	/// <summary>The list of instance facets to be passed during command execution.</summary>
	private List<InstanceFacet> _facets;
	 
	   
	/// <summary>The list of folders to be passed during command execution.</summary>
	private List<Folder> _folders;
	 
	   
	/// <summary>The list of instances to be passed during command execution.</summary>
	private List<ApplicationInstance> _instances;
	 
	   
	/// <summary><para>The list of instance facets to be passed during command execution.</para></summary>
	[DataMember(Name="Facets")]
	public List<InstanceFacet> Facets {
		// The lists are shared by reference, so later changes by the caller are visible in the
		// command before it is serialized.
		get { return _facets; }
		// No defensive copy is made and no null check is done. Initialize does not create the
		// lists, so they stay null unless the caller assigns them.
		set {
				_facets = value;
		}
	}

	/// <summary><para>The list of folders to be passed during command execution.</para></summary>
	[DataMember(Name="Folders")]
	public List<Folder> Folders {
		// The folder list is returned as stored and may be null if never assigned.
		get { return _folders; }
		// Assigning replaces the list reference. It does not merge with an earlier list.
		set {
				_folders = value;
		}
	}

	/// <summary><para>The list of instances to be passed during command execution.</para></summary>
	[DataMember(Name="Instances")]
	public List<ApplicationInstance> Instances {
		// The instance list is returned as stored and may be null if never assigned.
		get { return _instances; }
		// A plain assignment. The instance list is serialized under the name "Instances", whatever
		// was set here.
		set {
				_instances = value;
		}
	}


/// <summary>
/// Initializes the command.
/// </summary>
public override void Initialize() {
				}
}
}
