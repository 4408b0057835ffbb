/*
 * Marks tool connector classes with a tool id, and finds by reflection the connector type that
 * matches a ToolInfo. SelectType starts from AssemblyHelper.Assemblies and adds every DLL it can
 * load from a Vm folder. That folder sits one level above the path AssemblyHelper.GetPath returns
 * for the executing assembly. It then scans each assembly's types for classes that implement
 * IToolConnector and carry this attribute with an equal ToolId. It returns the first such type, or
 * null when none matches.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.VmEssentials.Info;
using JaldeMex.ProcessExpert.VmEssentials.Services;

namespace JaldeMex.ProcessExpert.VmEssentials.Connector
{
    /// <summary>
    /// Attribute used on Tools connector classes
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ToolConnectorAttribute : Attribute
    {
        public ToolConnectorAttribute(string toolId)
        {
            ToolId = toolId;
        }

        public string ToolId { get; private set; }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "ok here")]
        public static Type SelectType(ToolInfo toolInfo)
        {
            if (toolInfo == null)
                throw new ArgumentNullException("toolInfo");

            // ToList makes a separate list, so adding the loaded DLLs leaves
            // AssemblyHelper.Assemblies itself unchanged.
            var assemblies = AssemblyHelper.Assemblies.ToList();

            var path = AssemblyHelper.GetPath(Assembly.GetExecutingAssembly());
            // Subdirectories are searched too; a file that fails to load is skipped, so one bad
            // DLL does not end the search.
            foreach (var file in Directory.EnumerateFiles(path + "\\..\\Vm", "*.dll", SearchOption.AllDirectories))
            {
                try
                {
                    assemblies.Add(Assembly.LoadFile(file));
                }
                catch (Exception)
                {
                }
            }

            foreach (var assembly in assemblies)
            {
                try
                {
                    // GetTypes can throw when some types cannot be resolved; the catch below then
                    // drops that whole assembly and moves on to the next.
                    foreach (var type in assembly.GetTypes())
                    {
                        if (type.GetInterface(typeof(IToolConnector).FullName) == null)
                            continue;

                        var toolConnectorAttribute = (ToolConnectorAttribute)Attribute.GetCustomAttribute(type, typeof(ToolConnectorAttribute));
                        // String == is an ordinal, case-sensitive comparison; assemblies are
                        // scanned in list order, so an already known assembly wins over one loaded
                        // from the Vm folder.
                        if (toolConnectorAttribute != null && toolConnectorAttribute.ToolId == toolInfo.ToolId)
                        {
                            return type;
                        }
                    }
                }
                catch
                {
                    // nothing to do
                }
            }

            return null;
        }
    }
}
