/*
 * Maps one ignoredAssembly element. Its required assemblyName attribute is the key
 * IgnoredAssemblyCollection stores and finds it under.
 */
using System.Configuration;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// This class contains attributes for the Ignored assembly definition element.
    /// </summary>    
    public class IgnoredAssembly : ConfigurationElement
    {
        /// <summary>
        /// Gets the assembly name attribute value.
        /// </summary>        
        [ConfigurationProperty("assemblyName", IsRequired = true)]
        public string AssemblyName
        {
            get { return this["assemblyName"] as string; }
        }
    }
}
