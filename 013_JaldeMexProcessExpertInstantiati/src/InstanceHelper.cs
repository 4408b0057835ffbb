/*
 * Static helpers that load a compiled solver template by reflection and replace a list's contents.
 */
using JaldeMex.ProcessExpert.SolverCodeGenerator;
using System;
using System.Collections.Generic;
using System.Reflection;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.FoundationUtils;

namespace JaldeMex.ProcessExpert.Instantiation
{
    internal static class InstanceHelper
    {
        public static Solver.Template LoadSolverInstance(ExternalSolver solver, string identifier, long key, Templatization.Template template)
        {
            var comptemplate = SolverCodeGenerator.Domain.GetCompiledTemplate(template.Key);

            var asm = Assembly.LoadFrom(comptemplate.AssemblyPath);
            Type type = asm.GetType(comptemplate.FullClassName);

            // The compiled template for the template's key supplies an assembly path and class
            // name; solver, identifier and key go to GetInstance, and a result that is not a
            // Solver.Template comes back as null.
            return (TypeExtensions.GetInstance<ExternalSolver, string, long>(type, solver, identifier, key) as Solver.Template);
        }

        public static void ClearAndAddRange<T>(this IList<T> sourceList, IEnumerable<T> targetList)
        {
            // Clearing first means sourceList ends holding only the items from targetList;
            // sourceList is the list modified.
            sourceList.Clear();
            ListExtensions.AddRange(sourceList, targetList);
        }
    }
}
