/*
 * Offers an "optimize bindings" action on a bindable member by wrapping an
 * OptimizeBindableBindings model command aimed at the member's model. The action is shown only in
 * a template editor, for non-Rulable members that already have bindings. Enablement is asked of
 * the target through a second interface, so targets must implement both IAutoBoundedMember and
 * IOptimizedBindingObject.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.Resources;
using JaldeMex.ProcessExpert.Core.Utilities;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.F6)]
    [CommandBinding(typeof(IAutoBoundedMember), CommandTriggers.Toolbar | CommandTriggers.Menu, CommandInvokingEnvironments.ExternalLibraryGraphEditor, DisplayCategory = 70, DisplayOrder = 20)]

    public class GraphBindableOptimizeBinding : EditorServerCommand
    {
        public override void Initialize()
        {
            IsEditCommand = true;
            DisplayName = Strings.OptimizeBindings;
          
            OptimizeBindableBindings command = new OptimizeBindableBindings { Aggregate = Context.BaseTemplate};
            command.Target = Target.Model;

            InnerCommand = command;
        }

        public override void ValidateVisibility()
        {
            IAutoBoundedMember bindable = (IAutoBoundedMember) Target;
            // All three conditions must hold: an interface editor, a Rulable member, or a member
            // without bindings each hide the entry.
            IsVisible = Context.Editor is TemplateEditorViewModel && bindable.Direction != DirectionType.Rulable && bindable.HasBindings;
        }

        protected override bool CanExecuteEditorCommand()
        {
            // This cast uses a different interface from the visibility check, so a target lacking
            // IOptimizedBindingObject fails here rather than being disabled.
            return ((IOptimizedBindingObject) Target).CanOptimizeBindings();
        }
    }
}
