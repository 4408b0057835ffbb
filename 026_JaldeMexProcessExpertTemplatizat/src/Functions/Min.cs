/*
 * Declares Min's signature: a Real input In in Arguments, another Real In in the Extension
 * collection, and a Real result Out in Results.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// Min [In1/In2...InN --> Out] - Min block function.
    /// </summary>
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    [Data.Attribute.Persistible (Global = true)]
    public sealed class Min: Function {
        internal Min () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Real, "In");
            // This entry reuses the name In and the Real type of the entry above, but goes into
            // Extension rather than Arguments.
            this.CreateArgument (this.Extension, Core.DirectionType.In, Core.CanonicalType.Real, "In");

            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.Real, "Out");
        }
    }
}
