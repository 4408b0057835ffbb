using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TopologyWorkArea.Context;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
	/// <summary>
	/// Delete GridEntityViewModel commands.
	/// </summary>
	[CommandBindingAttribute(typeof(GridEntityViewModel), CommandTriggers.Default | CommandTriggers.KeyBoard, CommandInvokingEnvironments.UserInterface, "", DisplayCategory = 102, DisplayOrder = 1, SharedBehaviorGroup = "Delete")]
	[KeyInputGestureBindingAttribute(KeyData.Delete)]
	public class DeleteGridEntityWrapper : MultitargetDeleteCommand
	{
	}
}
