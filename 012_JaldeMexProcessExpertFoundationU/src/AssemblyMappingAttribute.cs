/*
 * Assembly-level attribute, allowed once per assembly, that holds one mapped assembly name given
 * to its constructor.
 */
using System;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed class AssemblyMappingAttribute : Attribute
    {
        public AssemblyMappingAttribute(string mappedAssemblyName)
        {
            MappedAssemblyName = mappedAssemblyName;
        }

        public string MappedAssemblyName { get; private set; }
    }
}
