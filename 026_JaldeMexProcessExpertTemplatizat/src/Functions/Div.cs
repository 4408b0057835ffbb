/*
 * Function descriptor with two named Double inputs and one Double output.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	[Persistible(Global = true)]
	public sealed class Div : Function
	{
		/// <summary>
		/// In1 and In2 are separate Arguments entries rather than an Extension entry; "Out" goes
		/// into Results as Double.
		/// </summary>
		internal Div()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Double, "In1");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Double, "In2");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.Double, "Out");
		}
	}
}
