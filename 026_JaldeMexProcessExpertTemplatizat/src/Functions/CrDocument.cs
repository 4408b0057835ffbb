/*
 * Function descriptor that declares four String inputs and registers no Results entry.
 */
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[Persistible(Global = true)]
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	public sealed class CrDocument : Function
	{
		/// <summary>
		/// Name, Path, PageNumber and Bookmark all go into Arguments as String inputs, in that
		/// order; PageNumber is typed String, not a numeric type.
		/// </summary>
		internal CrDocument()
		{
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "Name");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "Path");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "PageNumber");
			this.CreateArgument(this.Arguments, DirectionType.In, CanonicalType.String, "Bookmark");
		}
	}
}
