/*
 * Describes one assemblyResolverExtension element. Its required extensionDllName attribute is also
 * its key, so AssemblyResolverExtensionCollection identifies each extension by that DLL name.
 */
using System.Configuration;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// This class has all the attributes for Extension Dll's which are added to the configuration element, to load the Dll with custom assembly resolver stratergy into the environment.
    /// </summary>	
    public class AssemblyResolverExtension : ConfigurationElement
    {
        /// <summary>
        /// Gets or sets the name of the .dll added to extension.
        /// </summary>       
        [ConfigurationPropertyAttribute("extensionDllName", IsKey = true, IsRequired = true)]
        public string ExtensionDllName
        {
            get { return (string)this["extensionDllName"]; }
            set { this["extensionDllName"] = value; }
        }
    }
}
