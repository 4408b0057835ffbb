namespace JaldeMex.ProcessExpert.Vjc.Project
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Repository.VmCommands;
    using JaldeMex.ProcessExpert.ToolSlotManager;
    using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;

    /// <summary>
    /// A supervision project's content (its generated project or one of its local includes) as the
    /// supervision tool upgrades it to the installed version.
    /// </summary>
    public class ProjectContentInfo
    {
        public ProjectContentInfo(LocalContent content)
        {
            this.Content = content;
            if (content.ContainFile(Tools.VjcProject.ProjectCitFileName))
            {
                FileInfo projectFile = content.GetFile(Tools.VjcProject.ProjectCitFileName);
                this.Project = new Tools.VjcProject(content.Identifier, projectFile.DirectoryName);
            }
        }

        public LocalContent Content { get; private set; }

        /// <summary>
        /// Gets the supervision project the content holds; null when it holds no PROJECT.CIT.
        /// </summary>
        public Tools.VjcProject Project { get; private set; }

        /// <summary>
        /// Gets or sets the include projects the project is upgraded against.
        /// </summary>
        public List<IncludeInfo> Includes { get; set; }

        public bool IsProjectMigration { get; set; }

        /// <summary>
        /// Gets a value indicating whether the upgrade changed the content's files.
        /// </summary>
        public bool NeedsUpgrade { get; private set; }

        /// <summary>
        /// Upgrades the content in a free tool slot.
        /// </summary>
        public void Upgrade()
        {
            ToolSlot slot = VjcToolConnector.TryGetNewSlot(true, false, false);
            try
            {
                var result = slot.Execute(new UpgradeProject
                {
                    Content = this.Content,
                    Name = this.Content.Identifier,
                    Includes = this.Includes,
                    IsProjectMigration = this.IsProjectMigration
                }) as AccessContentResult;
                this.NeedsUpgrade = result != null && ((result.ModifiedFiles != null && result.ModifiedFiles.Any()) || (result.DeletedFiles != null && result.DeletedFiles.Any()));
            }
            finally
            {
                slot.Release();
            }
        }
    }
}
