/*
 * Defines a serializable command, derived from StaticTargetCommand, that carries one
 * GlobalProjectContent value under the data-member name GlobalInclude. The command only holds
 * state. Initialize is empty, so any work on the include is done by whatever code consumes the
 * command. The property must be set before the command is passed on, or the member stays null.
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
using JaldeMex.ProcessExpert.Vjc.Repository;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands.Feedbacks;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands {
/// <summary>AddGlobalInclude.</summary>
[DataContract(Name="AddGlobalInclude", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
public partial class AddGlobalInclude : StaticTargetCommand {
	   
	/// <summary>The global include.</summary>
	private GlobalProjectContent _globalinclude;
	 
	   
	/// <summary><para>The global include.</para></summary>
	[DataMember(Name="GlobalInclude")]
	public GlobalProjectContent GlobalInclude {
		// Returns the stored reference as it is; nothing is copied or validated on the way out.
		get { return _globalinclude; }
		set {
				// Assigns without a change check and without raising any notification, unlike the
				// internal setters of the record classes. Null is accepted.
				_globalinclude = value;
		}
	}


/// <summary>
/// Initializes the command.
/// </summary>
public override void Initialize() {
				}
}
}
