using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    /// <summary>
    /// Delete TreeItem commands.
    /// </summary>
	[CommandBindingAttribute(typeof(IExplorerTreeItemViewModel), CommandTriggers.Default | CommandTriggers.KeyBoard, CommandInvokingEnvironments.UserInterface, "TopologyExplorer", DisplayOrder = 1, DisplayCategory = 102, SharedBehaviorGroup = "Delete")]
	[KeyInputGestureBindingAttribute(KeyData.Delete)]
	public class DeleteFolderWrapper : MultiDeleteExplorerItem
	{
	}
}
