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
/// <summary><para>Gets validated identifier.</para></summary>
[DataContract(Name="GetValidatedIdentifier", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Queries")]
public partial class GetValidatedIdentifier : QueryInfo {
	 
	   
	/// <summary>VjcProject is the object type which is selected for this query.</summary>
	private VjcProject _vjcproject;
	 
	   
	/// <summary>Selected path is the object type which is selected for this query.</summary>
	private string _selectedpath;
	 
	   
	/// <summary><para>VjcProject is the object type which is selected for this query.</para></summary>
	[DataMember(Name="VjcProject")]
	public VjcProject VjcProject {
		// The project travels with the query as a serialized data member.
		get { return _vjcproject; }
		// A plain setter with no equality check and no change event. Null is stored as given.
		set {
				_vjcproject = value;
		}
	}

	/// <summary><para>Selected path is the object type which is selected for this query.</para></summary>
	[DataMember(Name="SelectedPath")]
	public string SelectedPath {
		// The path is carried as given. Nothing here validates or normalizes it.
		get { return _selectedpath; }
		// Assignment is unconditional. An empty string or null is stored unchanged.
		set {
				_selectedpath = value;
		}
	}

}
}
