/*
 * Function descriptor with two Double inputs and a Boolean output.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	[Persistible(Global = true)]
	public sealed class LessThan : Function
	{
		/// <summary>
		/// In1 and In2 go into Arguments as Double, and "Out" goes into Results as Boolean; the
		/// constructor is internal.
		/// </summary>
		internal LessThan()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Double, "In1");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Double, "In2");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.Boolean, "Out");
		}
	}
}
