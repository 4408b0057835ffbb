namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Registry of client extensions. Lookups filter on each extension's IMetaExtension metadata.
    /// </summary>
    public interface IExtensionManager
    {
        /// <summary>
        /// Registers the extensions into the manager.
        /// </summary>
        /// <param name="newExtensions">The new extensions.</param>
        void RegisterExtensions(IEnumerable<IClientExtension> newExtensions);

        /// <summary>
        /// Gets the extensions matching a predicate.
        /// </summary>
        /// <param name="expression">The predicate to determine if an extension matches or not.</param>
        /// <returns>
        /// A List of extensions that represent the extensions that matched the predicate.
        /// </returns>
        List<IClientExtension> GetExtensions(Predicate<IMetaExtension> expression);

        /// <summary>
        /// Gets all the loaded extensions.
        /// </summary>
        /// <returns>
        /// A List of extensions.
        /// </returns>
        List<IClientExtension> GetExtensions();

        /// <summary>
        /// Gets the extension with the external matching name.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <returns>
        /// The <see cref="IClientExtension"/>.
        /// </returns>
        IClientExtension GetExtension(string name);
    }
}
