/*
 * Declares Mul's signature with the same layout as Min: a Real In in Arguments, a Real In in
 * Extension, and a Real Out in Results.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// Mul [In1/In2...InN --> Out] - Mul block function.
    /// </summary>
    [Data.Attribute.Persistible (Global = true)]
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    public sealed class Mul: Function {
        internal Mul () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Real, "In");
            // Only the target collection, Extension, sets this entry apart from the one above; its
            // name, direction and type match.
            this.CreateArgument (this.Extension, Core.DirectionType.In, Core.CanonicalType.Real, "In");

            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.Real, "Out");
        }
    }
}
