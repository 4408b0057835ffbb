/*
 * Reacts to a system restore by regenerating the param.DBF table for every stored VJC executable
 * that has content. It then registers the rewritten file with both the executable's content and
 * its project's generated files. The Subscribe attribute ties the handler to AfterSystemRestore
 * messages from PeSystem. All the work runs inside a new execution-context scope created for the
 * restored system's namespace, and the lambda reads its data provider from the current context
 * while that scope executes the request.
 */
using System;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using Fe = JaldeMex.ProcessExpert.FoundationEssentials;
using Systems = JaldeMex.ProcessExpert.Systems;
using VjProject = JaldeMex.ProcessExpert.Vjc.Project;
using VjTools = JaldeMex.ProcessExpert.Vjc.Tools;

namespace JaldeMex.ProcessExpert.Vjc.Executable
{
    public static class Restore
    {
        [Fe.Messaging.Subscribe(Source = typeof(Systems.PeSystem), Message = typeof(Systems.AfterSystemRestore))]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "notification", Justification = "notification not required but added because of structure of event subscriber")]
        public static void HandleSystemRestore(Systems.PeSystem system, Systems.AfterSystemRestore notification)
        {
            string systemNamespace = system.Namespace;
            // A scope is created per restored system, keyed by its namespace, so the query below
            // reads that system's data.
            Fe.Services.ISvcExecutionContextScope scope = Fe.Services.SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(systemNamespace);
            
            scope.ExecuteRequest(
                () =>
                {
                    #pragma warning disable 429
                    // Every VjcExecutable visible in the scope's data provider is loaded; none are
                    // filtered out until the content check below.
                    var vjcExecutables = Fe.Services.SvcExecutionContext.Current.DataProvider.All<VjcExecutable>();
                    #pragma warning restore 429
                    
                    foreach (var vjcExec in vjcExecutables)
                    {
                        // Executables with no content are skipped entirely, since there is no
                        // content to hold the regenerated file.
                        if (vjcExec.Content != null)
                        {
                            VjProject.VjcProject project = vjcExec.Project;
                            VjProject.Helpers.VjcBulkUpdate bulkUpdate = new VjProject.Helpers.VjcBulkUpdate(false, project, false);
                            
                            // The project's properties are written into the bulk update before the
                            // param table is located and read from it.
                            project.UpdateVjcProjectProperty(bulkUpdate);

                            const string tableFileNameNoExt = "param";
                            FileInfo destFile = bulkUpdate.Content.GetFile(tableFileNameNoExt + ".DBF");
                            // Whatever directory holds param.DBF in the bulk update's content
                            // becomes the target where the table is rewritten.
                            string tgtDir = destFile.DirectoryName;
                            string fileName = tableFileNameNoExt + ".DBF";
                            
                            var newUpdateTables = new System.Collections.Generic.List<VjTools.UpdateTable>();
                            
                            // Only the existing param table is regenerated, so the list passed to
                            // the editor holds exactly one entry.
                            VjTools.UpdateTable updateTableParam = bulkUpdate.GetExistingUpdateTable(tableFileNameNoExt);
                            
                            newUpdateTables.Add(updateTableParam);
        
                            VjTools.VjcSession.BuiltIn.DbfEditor.UpdateProjectTables(tgtDir, newUpdateTables);
                            // With a tgtDir of "/work/p", both registrations use the name
                            // "param.DBF" and the path "/work/p/param.DBF".
                            vjcExec.Content.AddFile(fileName, Path.Combine(tgtDir, fileName));
                            vjcExec.Project.Generated.AddFile(fileName, Path.Combine(tgtDir, fileName));
                        }
                    }
                });
        }
    }
}
