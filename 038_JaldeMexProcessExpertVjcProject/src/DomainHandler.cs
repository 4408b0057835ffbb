/*
 * When global content is updated, reads the user files listed in that content's project.ctz and
 * pushes them into every VjcProject of every PeSystem. The file is parsed through a
 * Tools.VjcProject opened in the ImportInProgress state. Each system is then visited inside its
 * own execution context scope, so the DataProvider query sees that system's projects.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Vjc.Project.Events;
using JaldeMex.ProcessExpert.Vjc.Tools;
using Content = JaldeMex.ProcessExpert.Repository.Content;


namespace JaldeMex.ProcessExpert.Vjc.Project
{
    public static class DomainHandler
    {
        /// <summary>
        /// Handle User File inlcusion and then updating  it to the project .
        /// </summary>      
        [Subscribe(Source = typeof(Content), Message = typeof(AfterGlobalContentUpdate))]
        public static void UpdateuserFilesAfterInlcudeUpdate(Content content, AfterGlobalContentUpdate globalContentUpdate)
        {
            var info = content.GetFile("project.ctz");
            var projectFileName = info.FullName;
            Tools.VjcProject vjcBasicProject = new Tools.VjcProject(projectFileName, ProjectState.ImportInProgress);
            var userFileInformation = vjcBasicProject.ExtractUserFiles();

            // With no user files there is nothing to push, so the loop over systems is skipped
            // entirely.
            if (!userFileInformation.Any()) return;

            var userFileNames = userFileInformation.Select(x => x.Name).ToList();

            // To update userfiles wchich may present in other system project include project file 
            var systems = SvcExecutionContext.Current.DataProvider.All<PeSystem>();
            foreach (var system in systems)
            {
                var svcExecutionContextScope = SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope(system.Namespace, SvcExecutionContext.Current.Info);
                // The lambda reads SvcExecutionContext.Current again, so its query runs in the
                // scope just created for this system.
                svcExecutionContextScope.ExecuteRequest(() =>
                {
                    var projects = SvcExecutionContext.Current.DataProvider.All<VjcProject>();
                    foreach (var project in projects)
                    {
                        project.UpdateUserFilestoProject(userFileInformation);
                        var data = new UpdateUserFilesData();
                        // Executables are updated with the user file names only and
                        // RebuildRequired set to false, after the project's user file list itself
                        // has been updated.
                        data.RebuildRequired = false;
                        data.UserFiles = userFileNames;
                        project.UpdateExecutables(data);
                    }
                }
                );
            }
        }
    }
}
