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
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project {
		/// <summary><para>List of child boards of a parent board.</para></summary>
[DataContract(Name="Boards", Namespace="JaldeMex.ProcessExpert.Vjc.Project")]
public partial class Boards : TransientBase<IoServer>, ITransientObject {}
}
