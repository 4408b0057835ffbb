/*
 * Function descriptor with two Double inputs and a Boolean output.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[Persistible(Global = true)]
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	public sealed class LessThanOrEqual : Function
	{
		/// <summary>
		/// In1 and In2 are Double entries in Arguments, and the Boolean "Out" is the only Results
		/// entry; creation is limited to this assembly.
		/// </summary>
		internal LessThanOrEqual()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Double, "In1");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Double, "In2");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.Boolean, "Out");
		}
	}
}
