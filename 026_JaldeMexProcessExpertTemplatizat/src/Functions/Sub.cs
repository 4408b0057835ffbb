/*
 * Declares Sub's signature: two Real inputs, In1 and In2, in Arguments and a Real result Out.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// Sub [In1/In2 --> Out] - Sub block function.
    /// </summary>
    [Data.Attribute.Persistible (Global = true)]
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    public sealed class Sub: Function {
        internal Sub () {
            // Unlike Min and Mul, Sub uses no Extension collection, and its two inputs have
            // distinct names.
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Real, "In1");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Real, "In2");

            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.Real, "Out");
        }
    }
}
