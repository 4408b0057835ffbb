namespace JaldeMex.ProcessExpert.Project
{
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.Serialization;

	using JaldeMex.ProcessExpert.Application;

	/// <summary>
	/// Complex type object to hold container information including container state, facets and instances belonging to the container.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
	public class ContainerInformation
	{
		/// <summary>
		/// Gets or sets the configuration file name.
		/// </summary>
		[DataMember]
		public string Identifier { get; set; }

		/// <summary>
		/// Gets or sets the state of the container.
		/// </summary>
		[DataMember]
		public ContainerState ContainerState { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the object is created by the system.
		/// </summary>
		[DataMember]
		public bool IsSytemModifiedContainerName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the configuration file name is valid.
		/// </summary>
		[DataMember]
		public bool IsIdentifierValid { get; set; }

		/// <summary>
		/// Gets or sets the validation error message for the configuration file name.
		/// </summary>
		[DataMember]
		public string IdentifierValidityErrorMessage { get; set; }

		/// <summary>
		/// Gets or sets the list of schema paths supported.
		/// </summary>
		[DataMember]
		public List<string> PathList { get; set; }

		/// <summary>
		/// Gets or sets the selected schema path from the list.
		/// </summary>
		[DataMember]
		public string SelectedPathType { get; set; }

		/// <summary>
		/// Gets or sets the list of facets.
		/// </summary>
		[DataMember]
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
		public IList<InstanceFacet> Facets { get; set; }

		/// <summary>
		/// Gets or sets the list of instances that belongs to the container.
		/// </summary>
		[DataMember]
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
		public IList<ApplicationInstance> Instances { get; set; }

		/// <summary>
		/// Gets or sets the list of target facet keys.
		/// </summary>
		[DataMember]
		[SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
		public IList<long> TargetFacetKeys { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether to show the name of schema to be added or not.
		/// </summary>
		[DataMember]
		public bool HidePathList { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the container configuration has blank name or not.
		/// </summary>
		[DataMember]
		public bool IsBlankContainerName { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the container has only facets or not.
		/// </summary>
		[DataMember]
		public bool HasOnlyFacets { get; set; }
	}
}
