/*
 * Function descriptor that registers only outputs, with no inputs at all.
 */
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
		/// All five entries go into Arguments with direction Out: FullPath, Path, ParentFolder and
		/// RootInstance as String, and HierarchyDepth as DInt. Nothing is added to Results here.
		/// </summary>
		internal LocationGet()
		{
			this.CreateArgument(this.Arguments, DirectionType.Out, CanonicalType.String, "FullPath");
			this.CreateArgument(this.Arguments, DirectionType.Out, CanonicalType.String, "Path");
			this.CreateArgument(this.Arguments, DirectionType.Out, CanonicalType.String, "ParentFolder");
			this.CreateArgument(this.Arguments, DirectionType.Out, CanonicalType.String, "RootInstance");
			this.CreateArgument(this.Arguments, DirectionType.Out, CanonicalType.DInt, "HierarchyDepth");
		}
	}
}
