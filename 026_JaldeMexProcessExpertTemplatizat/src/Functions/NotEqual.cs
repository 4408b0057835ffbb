/*
 * Declares NotEqual's signature: two String inputs, In1 and In2, and a Boolean result Out.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// NotEqual [In1/In2 --> Out].
    /// </summary>
    [Data.Attribute.Persistible (Global = true)]
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    public sealed class NotEqual: Function {
        internal NotEqual () {
            // Both operands are typed String, so this signature declares no Real or Dword variant.
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.String, "In1");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.String, "In2");

            // The result type differs from the inputs: String operands give a Boolean output.
            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.Boolean, "Out");
        }
    }
}
