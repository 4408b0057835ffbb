/*
 * Maps one assemblyLocation element of the resolver configuration section onto typed properties.
 * It has a required name, which is also the key AssemblySearchLocationCollection files it under, a
 * required value, and an optional recursive flag.
 */
using System.Configuration;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// This class has all the attributes for Assembly Location configuration element.
    /// </summary>
    public class AssemblyLocation : ConfigurationElement
    {
        /// <summary>
        /// Gets the assembly name attribute value.
        /// </summary>       
        [ConfigurationProperty("name", IsRequired = true)]
        public string Name
        {
            get { return this["name"] as string; }
        }

        /// <summary>
        /// Gets the assembly value attribute value.
        /// </summary>       
        [ConfigurationProperty("value", IsRequired = true)]
        public string Value
        {
            get { return this["value"] as string; }
        }

        /// <summary>
        /// Gets a value indicating whether recursive search is required.
        /// </summary>       
        [ConfigurationProperty("recursive", IsRequired = false, DefaultValue = false)]
        public bool Recursive
        {
            // The unboxing cast never meets null, because the property declares a default of
            // false; an element without the attribute reads as false.
            get { return (bool)this["recursive"]; }
        }
    }
}
