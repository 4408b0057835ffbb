/*
 * Declares Mux's signature: a Dword selector Sel and a String In in Arguments, a String In in
 * Extension, and a String result Out.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// Mux [Sel/In1/In2...InN --> Out] - Mux block function.
    /// </summary>
    [Data.Attribute.Persistible (Global = true)]
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    public sealed class Mux: Function {
        internal Mux () {
            // Sel is the only Dword entry; In, its Extension counterpart and Out are all String.
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Sel");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.String, "In");
            this.CreateArgument (this.Extension, Core.DirectionType.In, Core.CanonicalType.String, "In");

            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "Out");
        }
    }
}
