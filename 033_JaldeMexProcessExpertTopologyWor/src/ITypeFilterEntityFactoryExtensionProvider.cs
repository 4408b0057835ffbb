using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    /// <summary>
    /// Interface for <see cref="ITypeFilterEntityFactoryExtension"/> provder.
    /// </summary>
    /// <remarks>
    /// ITypeFilterEntityFactoryExtensionProvider instances are meant to be stateless or shareable;
    /// one instance should be able to service requests from multiple clients.
    /// </remarks>
    public interface ITypeFilterEntityFactoryExtensionProvider : IClientExtension
    {
        /// <summary>
        /// Provides an instance of <see cref="ITypeFilterEntityFactoryExtension"/>
        /// </summary>
        ITypeFilterEntityFactoryExtension TypeFilterEntityFactoryExtension { get; }
    }
}
