using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Interface to be implemented by all Resource provider.
    /// Resource providers are generally used to merge additional Resource dictionaries
    /// </summary>
    public interface IResourceProvider : IClientExtension
    {
        /// <summary>
        /// Gets the resources.
        /// </summary>
        ResourceDictionary Resources();
    }
}
