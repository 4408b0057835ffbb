/*
 * Filters a template's exposed interfaces lazily, through LINQ Where, down to the roles whose Type
 * is InterfaceType.Mapping.
 */
namespace JaldeMex.ProcessExpert.Project
{
    using System.Collections.Generic;
    using System.Linq;
    using Solver;

    public static class ProjectExtensions
    {
        public static IEnumerable<Role> GetMappingInterfaces(this Template solverInstance)
        {
            return solverInstance.ExposedInterfaces.Where(intf => intf.Type == Core.Enums.InterfaceType.Mapping);
        }       
    }   
}
