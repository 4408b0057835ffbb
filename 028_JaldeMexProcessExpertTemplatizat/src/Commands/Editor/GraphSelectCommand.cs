/*
 * Bound to GraphObject targets for the combined Etri_MouseLeftButtonDown and Etri_Initialized
 * triggers with automatic invocation. Handling it scrolls the editor graph so that the target is
 * in view.
 */
using System.ComponentModel;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Contexts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [CommandBinding(typeof(GraphObject), CommandTriggers.Etri_MouseLeftButtonDown | CommandTriggers.Etri_Initialized, CommandInvokingEnvironments.Etenv_AutomaticInvoke, "Tws.$NavigationTool", DisplayCategory = int.MinValue, DisplayOrder = 0)]
    public class GraphSelectCommand : EditorMultiCommand
    {
        public override void Initialize()
        {
            DisplayName = Strings.Select;
        }
        protected override bool IsVisibleCommand()
        {
            // Visibility is judged from the target's own Context rather than the command's. It
            // holds only when that editor is a TemplateEditorViewModel.
            return ((GraphObject)Target).Context.Editor is TemplateEditorViewModel;
        }

        protected override void Handle()
        {
            Context.Editor.Graph.BringElementIntoView(Target);
        }
    }
}
