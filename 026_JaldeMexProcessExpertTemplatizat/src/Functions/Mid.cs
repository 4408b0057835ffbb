/*
 * Declares the Mid function's signature as argument entries: a String input named String, two
 * Dword inputs named Pos and Length, and one String result named Out. The DataContract namespace
 * sets the XML namespace that instances serialize under.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// Mid [String | Pos | Length --> Out] - Copies a specified number of characters from a string.
    /// </summary>
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    [Data.Attribute.Persistible (Global = true)]
    public sealed class Mid: Function {
        /// <summary>
        /// The constructor is internal, so code outside this assembly cannot create the block with
        /// new.
        /// </summary>
        internal Mid () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.String, "String");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Pos");
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Dword, "Length");

            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.String, "Out");
        }
    }
}
