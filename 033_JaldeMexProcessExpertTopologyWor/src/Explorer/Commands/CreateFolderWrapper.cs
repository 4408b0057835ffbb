/*
 * Adds a create-folder entry to the TopologyExplorer for folder and root view models, using the
 * generic explorer-item creation base parameterized with the topology CreateFolder command.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TopologyWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    /// <summary>
    /// The two bindings differ only in target type, so the same entry appears on both folder and
    /// root items.
    /// </summary>
    [CommandBindingAttribute(typeof(FolderViewModel), CommandTriggers.Default, CommandInvokingEnvironments.UserInterface, "TopologyExplorer", false, DisplayOrder = 1, DisplayCategory = 1)]
    [CommandBindingAttribute(typeof(RootViewModel), CommandTriggers.Default, CommandInvokingEnvironments.UserInterface, "TopologyExplorer", false, DisplayOrder = 1, DisplayCategory = 1)]
    public class CreateFolderWrapper : CreateExplorerItem<JaldeMex.ProcessExpert.Topology.Commands.CreateFolder>
    {
        public override void Initialize()
        {
            // The name is assigned before base initialization, so any base setup that reads
            // DisplayName sees the localized text.
            DisplayName = TextResources.ActionCreateFolder;

            base.Initialize();
        }
    }
}
