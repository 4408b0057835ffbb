using System;
using JaldeMex.ProcessExpert.BaseLib.Data;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    /// <summary>
    /// Interface for an extension of <see cref="ITypeFilterEntityFactory"/>
    /// </summary>
    public interface ITypeFilterEntityFactoryExtension : IDisposable
    {
        /// <summary>
        /// Type filter entities supported by the extension.
        /// </summary>
        TypeFilterCollection SupportedEntities { get; }
    }
}
