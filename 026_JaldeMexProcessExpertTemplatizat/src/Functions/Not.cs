/*
 * Declares Not as a single Boolean input In and a single Boolean result Out, with no Extension
 * entry.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// Not [In1 --> Out].
    /// </summary>
    [Data.Attribute.Persistible (Global = true)]
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    public sealed class Not: Function {
        /// <summary>
        /// Because the constructor is internal, direct construction stays within this assembly.
        /// </summary>
        internal Not () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Boolean, "In");

            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.Boolean, "Out");
        }
    }
}
