using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    /// <summary>
    /// Finds the assemblies the program's folder lacks in the search locations of the
    /// assemblyResolverConfiguration section, relative to the program's folder.
    /// </summary>
    public sealed class AssemblyResolver
    {
        public static AssemblyResolver Instance { get; } = new AssemblyResolver();

        private bool initialized;

        private AssemblyResolver()
        {
        }

        /// <summary>
        /// Starts resolving; with <paramref name="useConfiguration"/> false only the program's
        /// folder and its subfolders are searched.
        /// </summary>
        public void Initialize(bool useConfiguration)
        {
            if (initialized)
            {
                return;
            }

            initialized = true;
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var locations = useConfiguration && AssemblyResolverConfiguration.Config.AssemblySearchLocations != null
                ? AssemblyResolverConfiguration.Config.AssemblySearchLocations.Cast<AssemblyLocation>().Select(l => Tuple.Create(Path.Combine(baseDirectory, l.Value ?? string.Empty), l.Recursive)).ToList()
                : new[] { Tuple.Create(baseDirectory, true) }.ToList();
            AppDomain.CurrentDomain.AssemblyResolve += (sender, args) =>
            {
                var fileName = new AssemblyName(args.Name).Name + ".dll";
                foreach (var location in locations.Where(l => Directory.Exists(l.Item1)))
                {
                    var file = Directory.EnumerateFiles(location.Item1, fileName, location.Item2 ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).FirstOrDefault();
                    if (file != null)
                    {
                        return Assembly.LoadFrom(file);
                    }
                }

                return null;
            };
        }
    }
}
