/*
 * Lets the configuration system build the list of resolver extension entries. It creates an
 * AssemblyResolverExtension for each child element it reads and files that entry under the
 * element's DLL name.
 */
using System.Configuration;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// This class contains method to get list of extension dll names.
    /// </summary>	
    public class AssemblyResolverExtensionCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Gets the new instance of extension element.
        /// </summary>
        /// <returns>New instance of extension element.</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            return new AssemblyResolverExtension();
        }

        /// <summary>
        /// Gets the key for the configuration element.
        /// </summary>
        /// <param name="element">Configuration element for which key is requested.</param>
        /// <returns>Key name of extension dll.</returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            // The cast relies on every element coming from CreateNewElement above; the DLL name is
            // the key used for lookups and removals.
            return ((AssemblyResolverExtension)element).ExtensionDllName;
        }
    }
}
