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
    public class MainMenuOperationCommandsRepository : IExtensionRepository
    {
        /// <summary>
        /// Imported order menu commands
        /// </summary>
        [ImportMany]
        private readonly List<Lazy<StartPageOperationCommand, ICommandPluginInfo>> startPageCommandsInfo = new List<Lazy<StartPageOperationCommand, ICommandPluginInfo>>();

        /// <summary>
        /// List of StartPageCommands
        /// </summary>
        private List<StartPageOperationCommand> startPageCommands;

        /// <summary>
        /// Gets available correct user commands for the document model.
        /// </summary>
        public List<StartPageOperationCommand> Commands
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
            // The field is readonly and initialized, so this early return only applies if
            // composition replaced it with null.
            if (startPageCommandsInfo == null)
            {
                return;
            }

            // Ascending DisplayOrder; List.Sort is unstable, so equal orders may swap. Subtraction
            // overflows for extreme values such as int.MinValue against a positive order.
            startPageCommandsInfo.Sort((e1, e2) => e1.Metadata.DisplayOrder - e2.Metadata.DisplayOrder);
            // Reading Value creates every command here, in display order.
            startPageCommands = new List<StartPageOperationCommand>(startPageCommandsInfo.Select(info => info.Value));
            // Clearing means a second call yields an empty list, unless MEF imports again.
            startPageCommandsInfo.Clear();
        }
    }
}
