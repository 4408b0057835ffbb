/*
 * Provides reflection helpers. GetPath finds the folder an assembly was loaded from. Assemblies
 * lists the assemblies loaded in the current application domain, leaving out any that an
 * IgnoreChecks entry rejects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public static class AssemblyHelper
    {
        /// <summary>
        /// An assembly is left out as soon as any predicate returns true. The name tests ignore
        /// case, so "microsoft.x" is also dropped.
        /// </summary>
        private static readonly List<Func<Assembly, bool>> IgnoreChecks = new List<Func<Assembly, bool>>
        {
            asm => asm.GlobalAssemblyCache,
            asm => asm.FullName.StartsWith("Microsoft.", StringComparison.OrdinalIgnoreCase),
            asm => asm.FullName.StartsWith("JetBrains.", StringComparison.OrdinalIgnoreCase)
        };
        public static string GetPath(this Assembly assembly)
        {
            if (assembly == null)
            {
                throw new ArgumentNullException("assembly");
            }
            // CodeBase is a file URI, and LocalPath turns it into a file system path before the
            // file name is stripped.
            return Path.GetDirectoryName(new Uri(assembly.CodeBase).LocalPath);
        }
        public static IEnumerable<Assembly> Assemblies
        {
            get
            {
                return AppDomain.CurrentDomain.GetAssemblies().Where(a =>
                    IgnoreChecks.All(check => !check(a)));
            }
        }
    }
}
