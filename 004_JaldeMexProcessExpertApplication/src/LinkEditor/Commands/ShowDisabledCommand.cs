/*
 * Right-click toggle on link-editor nodes that shows or hides disabled items. Initialize labels
 * the entry from the node's current IsDisabledFiltered state: "show" when already filtered,
 * otherwise "hide". Execute asks instance view models to apply the disabled filter. CanExecute
 * turns the entry off while the graph is in its simplified view.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Source.Editors.LinkEditor.Contracts;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands
{
	[CommandBinding(typeof(NodeViewModel), CommandTriggers.RightClick, CommandInvokingEnvironments.LinkEditor, null, DisplayCategory = 0,DisplayOrder=1)]
	public class ShowDisabledCommand : StaticTargetCommand
	{
		public override Result Execute()
		{
			var ret = new ResultValue<bool>() { IsSuccess = true };
			var instance = Target as InstanceViewModel;
			// Nodes that are not instance view models are left untouched, but success is still
			// reported.
			if (instance == null)
				return ret;
			
            instance.ApplyDisabledFilter();
			return ret;
		}

		public override bool CanExecute()
		{
			var canExecute = true;
			var nodeViewModel = Target as NodeViewModel;
			var frame = nodeViewModel?.Frame.Content as FrameViewModel;
			// Without a FrameViewModel the command stays enabled; with one, it is disabled
			// whenever the view is simplified.
			if (frame != null)
			{
				canExecute = !frame.GraphBinder.BaseGraph.ContentManager.IsViewSimplified;
			}
			return canExecute;
		}

		public override void Initialize()
		{
			// The target is cast to IGraphicalBlock to read its filter state, which decides the
			// label text.
			bool isDisabledFiltered = ((IGraphicalBlock)Target).IsDisabledFiltered;
			DisplayName = isDisabledFiltered ? ApplicationTextResources.ShowDisabled : ApplicationTextResources.HideDisabled;
		}
	}
}
