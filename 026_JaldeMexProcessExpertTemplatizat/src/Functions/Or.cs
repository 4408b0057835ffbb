/*
 * Declares Or's signature: a Boolean In in Arguments, a Boolean In in Extension, and a Boolean
 * result Out, which is Min's layout with Boolean types.
 */
using System.Runtime.Serialization;
namespace JaldeMex.ProcessExpert.Templatization.Functions {
using Core = JaldeMex.ProcessExpert.Core.Enums;
    /// <summary>
    /// Or [In1/In2...InN --> Out].
    /// </summary>
    [Data.Attribute.Persistible (Global = true)]
    [DataContract (Namespace = "JaldeMex.ProcessExpert.Templatization.Functions")]
    public sealed class Or: Function {
        internal Or () {
            this.CreateArgument (this.Arguments, Core.DirectionType.In, Core.CanonicalType.Boolean, "In");
            // The second In goes into Extension, a separate collection from Arguments, which holds
            // the first.
            this.CreateArgument (this.Extension, Core.DirectionType.In, Core.CanonicalType.Boolean, "In");

            this.CreateArgument (this.Results, Core.DirectionType.Out, Core.CanonicalType.Boolean, "Out");
        }
    }
}
