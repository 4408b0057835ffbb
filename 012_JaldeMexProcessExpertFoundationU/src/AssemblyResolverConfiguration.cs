/*
 * Reads the assemblyResolverConfiguration section of the application configuration into typed
 * form. It holds a list of search locations, a list of ignored assemblies, a list of resolver
 * extension DLLs, and a flag for ignoring executables. Callers reach it through the static Config
 * property. Each list is a keyed ConfigurationElementCollection whose child element name comes
 * from AddItemName, for example assemblyLocation entries inside assemblySearchLocations.
 */
using System.Configuration;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// This class has all the attributes for Assembly resolver configuraion and is used to load assembly resolver configuraiton(app.config) into code.
    /// </summary>
    public class AssemblyResolverConfiguration : ConfigurationSection
    {
        /// <summary>
        /// Holds the instance for assembly resolver configuration.       
        /// </summary>       
        public static AssemblyResolverConfiguration Config
        {
            // GetSection returns null when the section is absent, and the fallback is a fresh
            // instance. Callers then see the declared defaults, such as IgnoreExes false, instead
            // of a null reference. Each read calls GetSection again rather than keeping the
            // instance in a field.
            get { return (AssemblyResolverConfiguration)ConfigurationManager.GetSection("assemblyResolverConfiguration") ?? new AssemblyResolverConfiguration(); }
        }

        /// <summary>
        /// Gets the list of assembly searchlocatiosn defined in configuration file.
        /// </summary>       
        [ConfigurationPropertyAttribute("assemblySearchLocations")]
        [ConfigurationCollection(typeof(AssemblySearchLocationCollection), AddItemName = "assemblyLocation")]
        public AssemblySearchLocationCollection AssemblySearchLocations
        {
            get { return this["assemblySearchLocations"] as AssemblySearchLocationCollection; }
        }

        /// <summary>
        /// Gets the list of ignored assemblies defined in configuration file.
        /// </summary>        
        [ConfigurationPropertyAttribute("ignoredAssemblies")]
        [ConfigurationCollection(typeof(IgnoredAssemblyCollection), AddItemName = "ignoredAssembly")]
        public IgnoredAssemblyCollection IgnoredAssemblies
        {
            get { return this["ignoredAssemblies"] as IgnoredAssemblyCollection; }
        }

        /// <summary>
        /// Gets or sets the list of assembly resolvers defined in configuration file.
        /// </summary>       
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Reviewed. Ok to suppress")]
        [ConfigurationPropertyAttribute("assemblyResolverExtensions")]
        [ConfigurationCollection(typeof(AssemblyResolverExtension), AddItemName = "assemblyResolverExtension")]
        public AssemblyResolverExtensionCollection AssemblyResolverExtensions
        {
            get { return (AssemblyResolverExtensionCollection)this["assemblyResolverExtensions"]; }
            // The setter replaces the whole collection in the element's property bag; the search
            // locations and ignored assemblies can only be read.
            set { this["assemblyResolverExtensions"] = value; }
        }

        /// <summary>
        /// Gets a value indicating whether ignore exes.
        /// </summary>       
        [ConfigurationPropertyAttribute("ignoreExes", IsRequired = false, DefaultValue = false)]
        public bool IgnoreExes
        {
            // The unboxing cast cannot meet null, because the property declares a default of
            // false.
            get { return (bool)this["ignoreExes"]; }
        }
    }
}
