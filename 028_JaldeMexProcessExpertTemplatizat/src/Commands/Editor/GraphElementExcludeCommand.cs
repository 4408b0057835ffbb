/*
 * Excludes a graph constituent from the template through the editor's context menu. Initialize
 * wraps an ExcludeElement command aimed at the target's model within the base template. The entry
 * is visible only while that inner command is enabled. Handle passes the target view model to the
 * aggregate view model's Exclude.
 */
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
	[CommandBinding(typeof(GraphConstituentViewModel), CommandTriggers.Context, CommandInvokingEnvironments.Editor, null, DisplayCategory = 90, DisplayOrder = 15)]
	public class GraphElementExcludeCommand : EditorServerCommand
	{
		public override void Initialize()
		{
			base.IsEditCommand = true;
			base.DisplayName = Strings.LxExclude;
			ExcludeElement excludeElementCommand = new ExcludeElement();
			((JaldeMex.ProcessExpert.Templatization.Commands.Command)excludeElementCommand).Aggregate = (Entity)this.Context.BaseTemplate;
			((JaldeMex.ProcessExpert.FoundationEssentials.Commands.UserCommand)excludeElementCommand).Target = base.Target.Model;
			base.InnerCommand = excludeElementCommand;
		}

		protected override bool IsVisibleCommand()
		{
			return this.InnerCommand.IsEnabled;
		}

		protected override void Handle()
		{
			this.Context.AggregateViewModel.Exclude(base.Target);
		}
	}
}
