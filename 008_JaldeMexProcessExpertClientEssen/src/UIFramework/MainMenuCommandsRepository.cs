namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using Commands;
    using FoundationUtils.Extensibility;

    /// <summary>
    /// An extension repository providing available commands for menu
    /// </summary>
    [Export(typeof(IExtensionRepository))]
    public class MainMenuCommandsRepository : IExtensionRepository
    {
        /// <summary>
        /// Imported order menu commands
        /// </summary>
        [ImportMany]
        private readonly List<Lazy<StartPageCommand, ICommandPluginInfo>> startPageCommandsInfo = new List<Lazy<StartPageCommand, ICommandPluginInfo>>();

        /// <summary>
        /// List of StartPageCommands
        /// </summary>
        private List<StartPageCommand> startPageCommands;

        /// <summary>
        /// Gets available correct user commands for the document model.
        /// </summary>
        public List<StartPageCommand> Commands
        {
            get
            {
                // Null until ProcessImports has run.
                return startPageCommands;
            }
        }

        /// <summary>
        /// Hook for processing imports after they are injected.
        /// </summary>
        public void ProcessImports()
        {
            if (startPageCommandsInfo != null)
            {
                // Ascending DisplayOrder via an unstable sort, so equal values may reorder; the
                // subtraction can overflow at extreme values.
                startPageCommandsInfo.Sort((e1, e2) => e1.Metadata.DisplayOrder - e2.Metadata.DisplayOrder);
                startPageCommands = new List<StartPageCommand>(startPageCommandsInfo.Select(info => info.Value));
                // A repeated call without a new import replaces Commands with an empty list.
                startPageCommandsInfo.Clear();
            }
        }
    }
}
