/*
 * Function descriptor with one String input and a Boolean output.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	[Persistible(Global = true)]
	public sealed class IsEBoolAdd : Function
	{
		/// <summary>
		/// Address goes into Arguments as String, and "Out" goes into Results as Boolean.
		/// </summary>
		internal IsEBoolAdd()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "Address");
			this.CreateArgument(this.Results, DirectionType.Out, CanonicalType.Boolean, "Out");
		}
	}
}
