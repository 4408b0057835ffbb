/*
 * Defines a feedback request that carries a list of ObsoleteBinding records, serialized as
 * ObsoleteBindings.
 */
namespace JaldeMex.ProcessExpert.Templatization.Transient
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

	[DataContract(Name="ObsoleteBindingInformation", Namespace="JaldeMex.ProcessExpert.Templatization.Transient")]
	public class ObsoleteBindingInformation : FeedbackRequest
	{
		/// <summary>
		/// Has no initializer and stays null until assigned.
		/// </summary>
		private List<ObsoleteBinding> _obsoletebindings;

		[DataMember(Name="ObsoleteBindings")]
		public List<ObsoleteBinding> ObsoleteBindings
		{
			get { return _obsoletebindings; }
			set { _obsoletebindings = value; }
		}
	}
}
