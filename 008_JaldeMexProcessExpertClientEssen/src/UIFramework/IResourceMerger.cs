using System.Windows;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Resource merger interface that allows to add/merge additional resource dictionaries
    /// </summary>
    public interface IResourceMerger
    {
        /// <summary>
        /// Merges the resource dictionary.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        void MergeResourceDictionary(ResourceDictionary dictionary);
    }
}
