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
using JaldeMex.ProcessExpert.Commands;
using JaldeMex.ProcessExpert.Commands.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands.Feedbacks;

namespace JaldeMex.ProcessExpert.Vjc.Project.Queries {
/// <summary><para>GetPageStyles is a query which returns styles to be displayed on a specific page.</para></summary>
[DataContract(Name="GetPageStyles", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Queries")]
public partial class GetPageStyles : QueryInfo {
}
}
