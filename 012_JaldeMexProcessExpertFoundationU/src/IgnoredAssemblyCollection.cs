/*
 * Holds the ignoredAssembly entries of the resolver section. CreateNewElement builds each entry
 * while the configuration loads, and each entry is keyed by its assembly name. The two indexers
 * read or replace an entry either by position or by that name.
 */
using System.Configuration;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// This class has various method and attributes of configuration collections to fetch list of assemblies which are defined in the Ignored assembly section of configuration file.
    /// </summary>	
    public class IgnoredAssemblyCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Gets the entry at the specified index.
        /// </summary>
        /// <param name="index">Index of Entry.</param>
        /// <returns>Ignored assembly entry definition.</returns>
        public IgnoredAssembly this[int index]
        {
            get { return this.BaseGet(index) as IgnoredAssembly; }
            // Replacing by position removes the old entry first and then inserts the new one at
            // the same index, so later entries stay in place.
            set
            {
                if (this.BaseGet(index) != null)
                {
                    this.BaseRemoveAt(index);
                }

                this.BaseAdd(index, value);
            }
        }

        /// <summary>
        /// Gets an entity by name.
        /// </summary>
        /// <param name="responseString">Response name of entry.</param>
        /// <returns>Ignored assembly entry definition.</returns>
        public new IgnoredAssembly this[string responseString]
        {
            // An unknown name gives null from BaseGet, and the cast passes that null through. The
            // new modifier hides ConfigurationElement's property-bag indexer for callers of this
            // type.
            get { return (IgnoredAssembly)this.BaseGet(responseString); }
            set
            {
                if (this.BaseGet(responseString) != null)
                {
                    // BaseIndexOf converts the name into a position so the old entry can be
                    // removed. The replacement is appended at the end, so its position can change.
                    this.BaseRemoveAt(this.BaseIndexOf(this.BaseGet(responseString)));
                }

                this.BaseAdd(value);
            }
        }

        /// <summary>
        /// Gets the new instance of ignored assemblies defined in config file.
        /// </summary>
        /// <returns>Instance of ignored assebmly entry definition.</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            return new IgnoredAssembly();
        }

        /// <summary>
        /// Gets the key info by supplying the configuraiton element.
        /// </summary>
        /// <param name="element">Instance of configuration element.</param>
        /// <returns>Key name.</returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            // The assembly name is the key behind the string indexer.
            return ((IgnoredAssembly)element).AssemblyName;
        }
    }
}
