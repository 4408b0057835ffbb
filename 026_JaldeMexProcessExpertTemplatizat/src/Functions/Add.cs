/*
 * Function descriptor whose constructor builds a Double signature with inputs and one output.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[Persistible(Global = true)]
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	public sealed class Add : Function
	{
		/// <summary>
		/// "In" is registered twice, once in Arguments and once in Extension. Being internal, this
		/// constructor is reachable only from this assembly.
		/// </summary>
		internal Add()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Double, "In");
			this.CreateArgument(this.Extension, DirectionType.In, CanonicalType.Double, "In");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.Double, "Out");
		}
	}
}
