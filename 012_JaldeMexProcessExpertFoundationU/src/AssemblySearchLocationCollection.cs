/*
 * Holds the assemblyLocation entries of the resolver section. CreateNewElement builds each entry
 * while the configuration loads, and each entry is keyed by its name. The two indexers let code
 * read or replace an entry either by position or by that name key.
 */
using System.Configuration;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// This class contains various method and attributes to get list of assembly locations defined in configuration file.
    /// </summary>	
    public class AssemblySearchLocationCollection : ConfigurationElementCollection
    {
        /// <summary>
        /// Gets the entry at the specified index.
        /// </summary>
        /// <param name="index">Index of Entry.</param>
        /// <returns>Assembly location entry definition.</returns>
        public AssemblyLocation this[int index]
        {
            get { return this.BaseGet(index) as AssemblyLocation; }
            // Replacing by position removes the current entry first and then inserts the new one
            // at the same index, so later entries keep their positions.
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
        /// <param name="response">Response name of entry.</param>
        /// <returns>Assembly location entry definition.</returns>
        public new AssemblyLocation this[string response]
        {
            // BaseGet with a key returns null for an unknown name, and the cast passes that null
            // through. The new modifier hides ConfigurationElement's own property-bag indexer for
            // callers of this type.
            get { return (AssemblyLocation)this.BaseGet(response); }
            set
            {
                if (this.BaseGet(response) != null)
                {
                    // BaseIndexOf turns the key into a position so the old entry can be removed.
                    // The new entry is then appended at the end, so replacing an entry by name can
                    // move it.
                    this.BaseRemoveAt(this.BaseIndexOf(this.BaseGet(response)));
                }

                this.BaseAdd(value);
            }
        }

        /// <summary>
        /// Gets the instance of Assembly location collection defined in config file.
        /// </summary>
        /// <returns>Instance of assembly location entry definition.</returns>
        protected override ConfigurationElement CreateNewElement()
        {
            return new AssemblyLocation();
        }

        /// <summary>
        /// Gets the key information by supplying the configuraiton element.
        /// </summary>
        /// <param name="element">Instance of configuration element for which key info is requested.</param>
        /// <returns>Key name.</returns>
        protected override object GetElementKey(ConfigurationElement element)
        {
            // Name is the key behind the string indexer.
            return ((AssemblyLocation)element).Name;
        }
    }
}
