using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Functions
{
	[Persistible(Global = true)]
	[DataContract(Namespace="JaldeMex.ProcessExpert.Templatization.Functions")]
	public sealed class LocationGet : Function
	{
		/// <summary>
		/// Declares only outputs, so the function takes no inputs and its values come from the
		/// calling context.
		/// </summary>
		internal LocationGet()
		{
			Function.CreateArgument(this.Arguments, DirectionType.Out, CanonicalType.String, "FullPath");
			Function.CreateArgument(this.Arguments, DirectionType.Out, CanonicalType.String, "Path");
			Function.CreateArgument(this.Arguments, DirectionType.Out, CanonicalType.String, "ParentFolder");
			Function.CreateArgument(this.Arguments, DirectionType.Out, CanonicalType.String, "RootInstance");
			// HierarchyDepth is the only numeric output; the other four are strings.
			Function.CreateArgument(this.Arguments, DirectionType.Out, CanonicalType.DInt, "HierarchyDepth");
		}
	}
}
