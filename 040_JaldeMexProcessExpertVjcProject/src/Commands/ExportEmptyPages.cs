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
/// <summary>ExportEmptyPages.</summary>
[DataContract(Name="ExportEmptyPages", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Commands")]
public partial class ExportEmptyPages : StaticTargetCommand {

/// <summary>
/// Initializes the command.
/// </summary>
public override void Initialize() {
				}
}
}
