/*
 * Saves the current project when its directory is present. File locks are freed, modified pages
 * belonging to the project named in the session are saved, and the files are synchronized, in that
 * order. A missing directory yields a failed result and marks the cache entry retained instead of
 * removing it.
 */
namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Linq;
    using System.Runtime.Serialization;
    using ManagedWinapi.Windows;
    using ManagedWinapiExt;
    using JaldeMex.ProcessExpert.Repository.VmCommands;
    using JaldeMex.ProcessExpert.VmEssentials.Commands;
    using JaldeMex.ProcessExpert.Vjc.Tools;

    /// <summary>
    /// Operation to save the open pages and the files of the current project.
    /// </summary>
    [DataContract(Namespace = Constants.ServiceNamespace)]
    public class SaveProject : AccessContent
    {
        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns>A ToolCommandResultBase instance</returns>
        protected override ToolCommandResultBase Execute()
        {
     
            if (ProjectContent.CheckForDirectory(this))
            {
                this.Behavior = RepositoryCache.Behavior.RemoveAll;
                // Locks are freed before the pages are saved, and synchronization follows the
                // saves, so the synchronized files include the new page content.
                VjcSession.Installed.FreeProjectFileLocks();
                SaveOpenPages();
                ProjectContent.SynchronizeFiles(this);

                return new AccessContentResult { HasSucceeded = true };
            }

            this.Behavior = RepositoryCache.Behavior.MarkRetained;
            return new AccessContentResult { HasSucceeded = false, Error = "Project Not exists." };
        }


        private void SaveOpenPages()
        {
            // Without a top-level window of class CtDraw, no page is saved, but synchronization
            // still runs afterwards.
            var citectWindow = ManagedWinapi.Windows.SystemWindow.AllToplevelWindows.FirstOrDefault(w => w.ClassNameOrEmpty() == "CtDraw");
            if (citectWindow == null)
            {
                return;
            }

            // The name was stored by RefineProject; pages of other projects are skipped, with
            // names compared case-insensitively.
            var projectName = this.Connector.GetSessionProperty<string>(RefineProject.ProjectSessionProperty);
            foreach (var page in VjcSession.Installed.EnumerateModifiedPages().Where(p => p.Project.Name.Equals(projectName, System.StringComparison.OrdinalIgnoreCase)))
            {
                page.Save();
            }
        }
    }
}
