using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.VmEssentials.Commands;

namespace JaldeMex.ProcessExpert.VmEssentials.Services
{
    /// <summary>
    /// The tool commands and their results of the loaded assemblies: what crosses the tool
    /// connector's contracts as a ToolCommandBase or a ToolCommandResultBase (their known types).
    /// </summary>
    public static class ToolKnownTypes
    {
        public static IEnumerable<Type> GetKnownTypes()
        {
            var types = new List<Type>();
            // Only this assembly and those that reference it can hold tool contracts.
            var own = typeof(ToolCommandBase).Assembly;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && (a == own || a.GetReferencedAssemblies().Any(r => r.Name == own.GetName().Name))))
            {
                try
                {
                    types.AddRange(assembly.GetTypes());
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types.AddRange(ex.Types.Where(t => t != null));
                }
            }

            return types.Where(IsToolContract).ToList();
        }

        private static bool IsToolContract(Type type)
        {
            try
            {
                return !type.IsAbstract && type.IsDefined(typeof(DataContractAttribute), false)
                    && (typeof(ToolCommandBase).IsAssignableFrom(type) || typeof(ToolCommandResultBase).IsAssignableFrom(type));
            }
            catch (Exception ex) when (ex is TypeLoadException || ex is System.IO.FileNotFoundException)
            {
                // A type that can't be loaded here (a client-only one) is no tool contract here.
                return false;
            }
        }
    }
}
