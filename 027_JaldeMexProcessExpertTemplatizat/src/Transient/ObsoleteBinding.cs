/*
 * Defines a plain data contract with three strings, a binding source, a binding destination and a
 * template identifier, each serialized under its own name.
 */
namespace JaldeMex.ProcessExpert.Templatization.Transient
{
	using System.Runtime.Serialization;

	[DataContract(Name="ObsoleteBinding", Namespace="JaldeMex.ProcessExpert.Templatization.Transient")]
	public class ObsoleteBinding
	{
		/// <summary>
		/// All three fields start null and are stored as given, with no check that source and
		/// destination differ.
		/// </summary>
		private string _bindingsource;

		private string _bindingdestination;

		private string _templateidentifier;

		[DataMember(Name="BindingSource")]
		public string BindingSource
		{
			get { return _bindingsource; }
			set { _bindingsource = value; }
		}

		[DataMember(Name="BindingDestination")]
		public string BindingDestination
		{
			get { return _bindingdestination; }
			set { _bindingdestination = value; }
		}

		[DataMember(Name="TemplateIdentifier")]
		public string TemplateIdentifier
		{
			get { return _templateidentifier; }
			set { _templateidentifier = value; }
		}
	}
}
