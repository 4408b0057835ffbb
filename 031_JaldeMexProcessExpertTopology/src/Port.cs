using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// The type keeps the name Port even though it matches a namespace segment, so this analysis
    /// warning is suppressed.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Port.")]
    public abstract class Port : Data.Entity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Port"/> class.
        /// </summary>
        protected Port()
        {
        }
    }
}
