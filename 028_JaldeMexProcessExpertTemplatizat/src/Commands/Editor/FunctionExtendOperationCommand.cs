/*
 * Lets the user change how many numbered extensions a function operator has through a dialog, then
 * runs an ExtendOperation model command with the chosen count. Initialize prepares the inner
 * command without a count. Handle opens the dialog instead of executing directly. The dialog's
 * callback fills in the count and only then delegates to the base handling. Visibility is withheld
 * from functions that are not extensible. The view model passed to the dialog comes back as the
 * callback's first parameter, which is how the selected value reaches the command.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using System.Collections.Generic;
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Core.Utilities;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Factories;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Changes the numerbered extension count for the Operator and extends with the new inputs/outputs
    /// </summary>
    [CommandBinding(typeof(IFunctionViewModel), CommandTriggers.Menu | CommandTriggers.Toolbar, CommandInvokingEnvironments.ExternalLibraryGraphEditor, DisplayCategory = 80, DisplayOrder = 10)]
    [KeyInputGestureBinding(ModifierKeys.Control, (KeyData)KeyCode.D0)]
    public class FunctionExtendOperationCommand : EditorServerCommand
    {
        public override void Initialize()
        {
            DisplayName = AdditionalInfo = Strings.ExtendOperation;
            IsEditCommand = true;

            IconResourceKey = "TwsHorizontalRule";
            
            // NumberExtensions is not set here; it is filled in only after the user confirms the
            // dialog.
            ExtendOperation extendOperation =
                new ExtendOperation
                {
                    Aggregate = Context.BaseTemplate,
                    Target = Target.Model
                };

            InnerCommand = extendOperation;
        }

        protected override void Handle()
        {
            var function = (Function)Target.Model;
            // The dialog is told which function it acts on, and its view model is seeded from that
            // same function so it can start from the current state.
            ExtendOperationDialog dialog = new ExtendOperationDialog { AssociatedTargets = new List<object> { function } };
            var vm = new SelectExtensionDialogViewModel(function);
            dialog.DataContext = vm;

            // Passing vm as the callback argument is why the callback can read it from
            // parameters[0]; execution is deferred until the dialog closes.
            Context.ShowDialog(dialog, ExtendDialogCallBack, vm);
        }

        private void ExtendDialogCallBack(MessageBoxResult messageBoxResult, params object[] parameters)
        {
            // Cancelling or closing the dialog any other way skips execution but still reselects
            // the target block below.
            if (messageBoxResult == MessageBoxResult.OK)
            {
                var vm = (SelectExtensionDialogViewModel)parameters[0];
                ((ExtendOperation)InnerCommand).NumberExtensions = vm.SelectedExtensions;
                // The model command runs only on an actual change: with 3 current extensions,
                // choosing 3 does nothing, while choosing 5 executes the extension.
                if (((ExtendOperation)InnerCommand).NumberExtensions != ((IFunctionViewModel)Target).Extensions)
                    base.Handle();
            }
            ((YDefaultGraphBinder)Context.Editor.Graph.Binder).SelectBlock(Target);
        }

        public override void ValidateVisibility()
        {
            // Targets that are not function view models fall through to the base visibility rules.
            if (Target is IFunctionViewModel)
            {
                if (!((IFunctionViewModel)Target).IsExtensible)
                {
                    // Non-extensible functions are hidden outright, and the base check is skipped
                    // by returning early.
                    IsVisible = false;
                    return;
                }
            }
            base.ValidateVisibility();
        }
    }
}
