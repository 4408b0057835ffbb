/*
 * Toggles a filter flag on a graph block. Initialize wraps a SetProperty command that writes the
 * negation of Filtered into the property named by FilterProperty on the target's model, within the
 * base template. Both properties must be set before Initialize runs.
 */
using yWorks.Controls;
using yWorks.Graph;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
	public class GraphBlockFilterCommand : EditorServerCommand
	{
		public string FilterProperty
		{
			get;
			set;
		}

		public bool Filtered
		{
			get;
			set;
		}

		public override void Initialize()
		{
			base.IsEditCommand = true;
			SetProperty commandSetProperty = new SetProperty();
			((global::JaldeMex.ProcessExpert.Templatization.Commands.Command)commandSetProperty).Aggregate = (Entity)this.Context.BaseTemplate;
			((global::JaldeMex.ProcessExpert.FoundationEssentials.Commands.UserCommand)commandSetProperty).Target = base.Target.Model;
			commandSetProperty.Property = this.FilterProperty;
			// Example: Filtered true writes false, and Filtered false writes true.
			commandSetProperty.Value = !this.Filtered;
			base.InnerCommand = commandSetProperty;
		}

		protected override bool CanExecuteEditorCommand()
		{
			bool canExecute = false;
			// With no Context there is no base graph, and the base class decides. The command is
			// disabled only while the simplified view is shown.
			YBaseGraph baseGraph = (this.Context != null) ? ((YDefaultGraphBinder)this.Context.Graph.Binder).BaseGraph : null;
			if (baseGraph != null && baseGraph.ContentManager.IsViewSimplified)
			{
				canExecute = false;
			}
			else
			{
				canExecute =  base.CanExecuteEditorCommand();
			}
			return canExecute;
		}
	}
}
