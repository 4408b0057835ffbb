/*
 * Adds a Go To context entry for a binding in the editor. The entry is a group of two inner
 * commands that lead to the binding's source and to its destination. PopulateGroup labels each one
 * with the full identifier of its end. The command is enabled and visible only when those entries
 * exist and exactly one selected object on the editor's selection stack is not a graph child.
 */
using System;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using System.Linq;
using JaldeMex.ProcessExpert.TemplatizationWorkArea;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
	[CommandBinding(typeof(GraphBindingViewModel), CommandTriggers.Context, CommandInvokingEnvironments.Editor, null, DisplayCategory = 80, DisplayOrder = 15)]
	public class GraphBindingViewModelGoTo : GroupCommandEditorCommand
	{
		public override void Initialize()
		{
			base.Initialize();
			base.DisplayName = TextResources.GoTo;
		}

		public override void PopulateGroup()
		{
			GraphBindingViewModel bindingViewModel = (GraphBindingViewModel)base.Target;
			// The second constructor argument is true for the source entry and false for the
			// destination entry.
			BindableGoTo sourceItem = new BindableGoTo(bindingViewModel.SourceViewModel, true)
			{
				DisplayName = Helper.GetFullIdentifier(bindingViewModel.Source, bindingViewModel.SourceViewModel as IIdentifiable)
			};
			BindableGoTo destinationItem = new BindableGoTo(bindingViewModel.DestinationViewModel, false)
			{
				DisplayName = Helper.GetFullIdentifier(bindingViewModel.Destination, bindingViewModel.DestinationViewModel as IIdentifiable)
			};
			base.InnerCommands.Add(sourceItem);
			base.InnerCommands.Add(destinationItem);
		}

		protected override bool CanExecuteEditorCommand()
		{
			// Selected objects that implement IGraphChild are not counted, so they do not disable
			// the command.
			return base.InnerCommands.Any<UserCommand>() && this.Context.Editor.SelectionStack.Count((GraphObject c) => !(c is IGraphChild) && c.IsSelected) == 1;
		}

		public override void ValidateVisibility()
		{
			base.IsVisible = ((CommandInfo)this).CanExecute();
		}
	}
}
