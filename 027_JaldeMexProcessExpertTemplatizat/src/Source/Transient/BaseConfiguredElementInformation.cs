namespace JaldeMex.ProcessExpert.Templatization.Source.Transient
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	/// <summary>
	/// This is a recursive tree of configured elements. Type is free text, and ConfiguredElements
	/// may be null for leaves.
	/// </summary>
	[DataContract(Name="BaseConfiguredElementInformation", Namespace="JaldeMex.ProcessExpert.Templatization.Source.Transient")]
	public class BaseConfiguredElementInformation
	{
		private string _name;

		private string _type;

		/// <summary>
		/// The child list is typed to the base class, so it can hold both group and element
		/// entries.
		/// </summary>
		private List<BaseConfiguredElementInformation> _configuredelements;

		/// <summary>
		/// Gets or sets the name. Either the GlobalData or the element (configuredgroup or configured element) name
		/// </summary>
		/// <value>The name.</value>
		[DataMember(Name="Name")]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gets or sets the type. Indicates if the element is a GlobalData or a ConfiguredGroup or a Configured Element.
		/// </summary>
		/// <value>The type.</value>
		[DataMember(Name="Type")]
		public string Type
		{
			get { return _type; }
			set { _type = value; }
		}

		/// <summary>
		/// Gets or sets the configured elements.
		/// </summary>
		/// <value>The configured elements.</value>
		[DataMember(Name="ConfiguredElements")]
		public List<BaseConfiguredElementInformation> ConfiguredElements
		{
			get { return _configuredelements; }
			set { _configuredelements = value; }
		}
	}
}
