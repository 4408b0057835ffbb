/*
 * Collects the built Vjc executables that have a service mapping to the engine given as the query
 * target, and groups them by the target project of each executable's parent. Execute casts Target
 * to IEngine and wraps the resulting dictionary in a result marked as successful.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Executable;
using JaldeMex.ProcessExpert.Topology;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.Vjc.Executable.Queries
{
   public class GetMappedVjcExecutables : QueryInfo
   {
      public override Result Execute()
      {
         return new ResultObject<Dictionary<ProcessExpert.Project.Project, List<ProcessExpert.Executable.Executable>>>()
         {
            IsSuccess = true,
            Result = FetchProjectExecutables((IEngine)Target)
         };
      }

      static Dictionary<ProcessExpert.Project.Project, List<ProcessExpert.Executable.Executable>> FetchProjectExecutables(IEngine targetEngine)
      {
         var projectExecutables = new Dictionary<ProcessExpert.Project.Project, List<ProcessExpert.Executable.Executable>>();

         // Fetch Vjc executables
         var executables = SvcExecutionContext.Current.DataProvider.
             All<VjcExecutable>();

         // Executables whose BuiltState is NotBuilt are dropped, so an engine that has only
         // unbuilt executables gives an empty dictionary.
         var vjcExecutables = executables.Where(vjcExecutable => vjcExecutable.BuiltState != BuiltState.NotBuilt);

         foreach (var executable in vjcExecutables)
         {
            // Null mappings and mappings without an engine are skipped, and engines are compared
            // by Key, so the mapping can match through a different engine instance.
            var servicemap = executable.ServiceMappings.FirstOrDefault(servicemappings => servicemappings != null && servicemappings.Engine != null && servicemappings.Engine.Key == targetEngine.Key);
            if (servicemap != null)
            {
               // The first executable for a project creates the list and later ones are appended,
               // so each project key appears once.
               if (projectExecutables.ContainsKey(executable.Parent.TargetProject))
               {
                  projectExecutables[executable.Parent.TargetProject].Add(executable);
               }
               else
               {
                  projectExecutables.Add(executable.Parent.TargetProject, new List<ProcessExpert.Executable.Executable> { executable });
               }
            }
         }
         return projectExecutables;
      }
   }
}
