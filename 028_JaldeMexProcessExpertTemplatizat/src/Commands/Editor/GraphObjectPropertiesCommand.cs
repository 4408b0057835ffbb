/*
 * Shows the inspector properties command for canvas graph objects, but only in the template
 * editor, and never for binding or connector view models.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using System;

    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

    [CommandBinding(typeof(GraphObject), CommandTriggers.Click | CommandTriggers.Enter, CommandInvokingEnvironments.Canvas, DisplayCategory = Int32.MaxValue, DisplayOrder = 50)]
    public class GraphObjectPropertiesCommand : InspectorPropertiesCommand
    {
        protected override bool IsVisibleCommand()
        {
            return !(Target is GraphBindingViewModel) && !(Target is GraphConnectorViewModel) && Target.Context.Editor is TemplateEditorViewModel;
        }
    }
}
