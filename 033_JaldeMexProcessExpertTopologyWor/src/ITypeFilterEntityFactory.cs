using System;
using JaldeMex.ProcessExpert.BaseLib.Data;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    /// <summary>
    /// Interface for type filter entity factory.
    /// </summary>
    public interface ITypeFilterEntityFactory : IDisposable
    {
        /// <summary>
        /// Type filter entities supported by the factory.
        /// </summary>
        TypeFilterCollection SupportedEntities { get; }
    }
}
