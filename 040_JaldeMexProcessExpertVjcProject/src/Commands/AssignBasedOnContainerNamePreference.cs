/*
 * Defines a serializable command, derived from StaticTargetCommand, whose only payload is a
 * ContainerSelectionInformation object serialized under the same name. Initialize does nothing, so
 * the command is a plain data carrier. Whoever builds it must fill ContainerSelectionInformation
 * before dispatch, and the assignment logic lives in the code that handles the command.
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
/// <summary>Assigns based on container name preference.</summary>
[DataContract(Name="AssignBasedOnContainerNamePreference", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
public partial class AssignBasedOnContainerNamePreference : StaticTargetCommand {
	   
	/// <summary>The container selection info feedback.</summary>
	private ContainerSelectionInformation _containerselectioninformation;
	 
	   
	/// <summary><para>The container selection info feedback.</para></summary>
	[DataMember(Name="ContainerSelectionInformation")]
	public ContainerSelectionInformation ContainerSelectionInformation {
		// Hands back the same instance that was assigned, so changes made through it are seen by
		// the command.
		get { return _containerselectioninformation; }
		set {
				// Stores the value as given, including null, and raises no change notification.
				_containerselectioninformation = value;
		}
	}


/// <summary>
/// Initializes the command.
/// </summary>
public override void Initialize() {
				}
}
}
