/*
 * Function descriptor whose constructor builds a Boolean signature with inputs and one output.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[Persistible(Global = true)]
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	public sealed class And : Function
	{
		/// <summary>
		/// "In" goes into both Arguments and Extension, and the Boolean "Out" goes into Results;
		/// instances can only be created inside this assembly.
		/// </summary>
		internal And()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.Boolean, "In");
			this.CreateArgument(this.Extension, DirectionType.In, CanonicalType.Boolean, "In");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.Boolean, "Out");
		}
	}
}
