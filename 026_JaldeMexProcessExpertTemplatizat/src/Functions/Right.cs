using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// Right [String | Length --> Out] - Copies the last Length characters from a String input variable.
    /// </summary>
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    [Data.Attribute.Persistible (Global = true)]
    public sealed class Right: Function {
        /// <summary>
        /// Only two inputs, String then Length; unlike Mid there is no Pos.
        /// </summary>
        internal Right () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.String, "String");
            // Length is a Dword, so a negative count cannot be expressed.
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Length");

            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "Out");
        }
    }
}
