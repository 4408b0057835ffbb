/*
 * Right-click toggle on link-editor nodes that shows or hides unlinked (unbound) items. Initialize
 * picks the label from IsUnlinkedFiltered: "show" when the filter is active, "hide" otherwise.
 * Execute applies the unlinked filter on instance view models. CanExecute disables the entry while
 * the graph shows its simplified view.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Source.Editors.LinkEditor.Contracts;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands
{
	[CommandBinding(typeof(NodeViewModel), CommandTriggers.RightClick, CommandInvokingEnvironments.LinkEditor, null, DisplayCategory = 0,DisplayOrder =2)]
	public class ShowUnlinkedCommand : StaticTargetCommand
	{
		public override Result Execute()
		{
			var instance = Target as InstanceViewModel;
			var ret = new ResultValue<bool>() { IsSuccess = true };
			// The null-conditional call makes non-instance nodes a no-op that still returns
			// success.
			instance?.ApplyUnlinkedFilter();
			
			return ret;
		}

		public override bool CanExecute()
		{
			var canExecute = true;
			var nodeViewModel = Target as NodeViewModel;
			var frame = nodeViewModel?.Frame.Content as FrameViewModel;
			// With no FrameViewModel the command defaults to enabled; otherwise a simplified view
			// disables it.
			if (frame != null)
			{
				canExecute = !frame.GraphBinder.BaseGraph.ContentManager.IsViewSimplified;
			}
			return canExecute;
		}

		public override void Initialize()
		{
			// The target is cast to IGraphicalBlock to read its current unlinked-filter state for
			// the label.
			bool isUnlinkedFiltered = ((IGraphicalBlock)Target).IsUnlinkedFiltered;
			DisplayName = isUnlinkedFiltered ? ApplicationTextResources.ShowUnbound : ApplicationTextResources.HideUnbound;
		}
	}
}
