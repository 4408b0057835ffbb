using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea
{
    /// <summary>
    /// Provides metadata override information to commands.
    /// </summary>
    public static class CommandMetadataOverride
    {
        /// <summary>
        /// Overrides metadata for the explorer rename command at client startup.
        /// </summary>
        [ClientStartupTask]
        public static void OnApplyMetadataOverrides()
        {
            // Rename is shown under the Action category with display order 3, and its label comes
            // from the shared rename text resource.
            CommandMetadata metadata = new CommandMetadata
            {
                DisplayCategory = DisplayCategory.Action,
                DisplayName = TextResources.ActionRename,
                DisplayOrder = 3
            };

            // The override is keyed by view model type, so only folder view models get this rename
            // metadata.
            ClientContext.Instance.Host.CommandFactory.OverrideMetadata(typeof(FolderViewModel), typeof(RenameCommand), metadata);
        }
    }
}
