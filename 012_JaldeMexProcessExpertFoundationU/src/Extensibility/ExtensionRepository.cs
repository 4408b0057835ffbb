using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;

namespace JaldeMex.ProcessExpert.FoundationUtils.Extensibility
{
    /// <summary>
    /// The extensions of this program: the MEF parts of the assemblies beside it (work areas,
    /// system extensions), composed once by Load. The exported extension repositories (e.g. the
    /// client's UI extensions) are reached through GetInnerRepository.
    /// </summary>
    public sealed class ExtensionRepository
    {
        private static readonly Lazy<ExtensionRepository> TheInstance = new Lazy<ExtensionRepository>(() => new ExtensionRepository());

        private List<IExtensionRepository> repositories = new List<IExtensionRepository>();

        private ExtensionRepository()
        {
        }

        public static ExtensionRepository Instance
        {
            get { return TheInstance.Value; }
        }

        public CompositionContainer Container { get; private set; }

        /// <summary>
        /// Composes the parts of the program's directory; an assembly that can't be loaded is
        /// skipped, as are the types of an assembly that can't be loaded.
        /// </summary>
        public void Load()
        {
            var catalog = new AggregateCatalog();
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            string directory = AppDomain.CurrentDomain.BaseDirectory;
            var files = Directory.GetFiles(directory, "*.dll").Concat(Directory.GetFiles(directory, "*.exe"));
            foreach (string file in files)
            {
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (Exception ex) when (ex is BadImageFormatException || ex is FileLoadException || ex is FileNotFoundException)
                {
                    continue;
                }

                if (seen.Add(assembly.FullName))
                {
                    catalog.Catalogs.Add(new TypeCatalog(LoadableTypes(assembly)));
                }
            }

            this.Container = new CompositionContainer(catalog);
            this.repositories = this.Container.GetExportedValues<IExtensionRepository>().ToList();
            foreach (var repository in this.repositories)
            {
                repository.ProcessImports();
            }
        }

        /// <summary>
        /// The loaded extension repository of type T, or null.
        /// </summary>
        public T GetInnerRepository<T>() where T : class, IExtensionRepository
        {
            return this.repositories.OfType<T>().FirstOrDefault();
        }

        private static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }
}
