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
/// <summary><para>GetTagContainerFacetStatus figures out status of TagContainer facets to verify if there are any invalid facets assigned to a TagContainer.</para></summary>
[DataContract(Name="GetTagContainerFacetStatus", Namespace="JaldeMex.ProcessExpert.Vjc.Project.Queries")]
public partial class GetTagContainerFacetStatus : QueryInfo {
	 
	   
	/// <summary>TagContainer is the object type which is selected for this query.</summary>
	private TagContainer _tagcontainer;
	 
	   
	/// <summary><para>TagContainer is the object type which is selected for this query.</para></summary>
	[DataMember(Name="TagContainer")]
	public TagContainer TagContainer {
		// The whole TagContainer is carried in the query payload, not just an id.
		get { return _tagcontainer; }
		// A plain setter that raises no change notification, unlike the setters on the record
		// classes.
		set {
				_tagcontainer = value;
		}
	}

}
}
