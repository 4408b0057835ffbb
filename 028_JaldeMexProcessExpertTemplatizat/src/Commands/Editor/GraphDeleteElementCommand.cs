/*
 * Deletes the selected graph elements and bindings of a template editor by one of two paths,
 * chosen in Initialize. If the selection holds only bindings, Handle passes the work to a
 * GraphBindingViewModelDelete and runs a DeleteBindings model command. Otherwise it asks the user
 * to confirm, and OverrideExecute attaches the helper's bindings to the DeleteElements inner
 * command. Initialize must run before Handle, CanExecuteEditorCommand and IsVisibleCommand,
 * because it sets the flag, the target list and the inner command that those methods read.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [CommandBinding(typeof(IDeletableViewModel), CommandTriggers.KeyInput | CommandTriggers.ButtonClick, CommandInvokingEnvironments.Template, SharedBehaviorGroup = "DeleteObjectCommand", DisplayCategory = 90, DisplayOrder = 50)]
    [CommandBinding(typeof(IDeletableBindingViewModel), CommandTriggers.KeyInput | CommandTriggers.ButtonClick, CommandInvokingEnvironments.Template, SharedBehaviorGroup = "DeleteObjectCommand", DisplayCategory = 90, DisplayOrder = 50)]
    [KeyInputGestureBinding(JaldeMex.ProcessExpert.FoundationEssentials.Commands.ModifierKeys.None, KeyData.Delete)]
    public class GraphDeleteElementCommand : DeleteCommand
    {
        /// The force to delete bindings that are selected.
        /// In case only binding elements is selected then we need another deletion logic.
        private GraphBindingViewModelDelete bindingVmDeleteCmd;
        /// <summary>
        /// Set by InitializeBindingElementsDelete. When true, Initialize returns before building
        /// the element command, so allElementTargets stays null and Handle takes the binding-only
        /// path.
        /// </summary>
        protected bool onlyBindingElements;
        /// <summary>
        /// Deletable element view models to remove. Its first entry supplies the name shown when a
        /// single item is confirmed.
        /// </summary>
        private List<IDeletableViewModel> allElementTargets;

        public override void Initialize()
        {
            base.Initialize();
            // The binding setup must come first because it decides whether the element setup below
            // runs at all.
            InitializeBindingElementsDelete();

            if (this.onlyBindingElements)
            {
                return;
            }

            allElementTargets = AllTargets.OfType<IDeletableViewModel>().ToList();

            if (!allElementTargets.Any())
            {
                // When no deletable elements were passed as targets, the deletable view models in
                // the editor's selection stack are used instead.
                allElementTargets = Context.Editor.SelectionStack.OfType<IDeletableViewModel>().ToList();
            }

            // Only ViewModelBase instances contribute, and DeleteElements receives their models
            // rather than the view models.
            var listTargets = allElementTargets.OfType<ViewModelBase>().Select(reference => (object)reference.Model).ToList();

            var cmdDelete = new DeleteElements
            {
                Aggregate = Context.Editor.Aggregate,
                Targets = listTargets
            };

            InnerCommand = cmdDelete;
        }

        /// <summary>
        /// Explicit IDeletableBindingViewModel targets take priority. Without them, the selected
        /// binding and connector group view models in the selection stack are used.
        /// </summary>
        private void InitializeBindingElementsDelete()
        {
            var bindingVmSelectionStack = this.AllTargets.OfType<IDeletableBindingViewModel>().ToList();

            if (!bindingVmSelectionStack.Any())
            {
                bindingVmSelectionStack = this.Context.Editor.SelectionStack.OfType<GraphBindingViewModel>().Where(x => x.IsSelected).ToList().Cast<IDeletableBindingViewModel>().ToList();
                bindingVmSelectionStack.AddRange(this.Context.Editor.SelectionStack.OfType<GraphConnectorGroupViewModel>().Where(x => x.IsSelected).ToList().Cast<IDeletableBindingViewModel>());
            }

            // The helper is created only when a binding was found; otherwise bindingVmDeleteCmd
            // stays null, and later code checks for that.
            if (bindingVmSelectionStack.Any())
            {
                bindingVmDeleteCmd = new GraphBindingViewModelDelete
                {
                    AllTargets = bindingVmSelectionStack.ToList<object>(),
                    Context = Context
                };
            }

            var bindingsVmInSelectionStack = this.Context.Editor.SelectionStack.OfType<IDeletableBindingViewModel>();
            // When the stack holds only bindings, the element path is skipped. An empty stack also
            // matches, unless deletable elements were given as explicit targets.
            if (this.Context.Editor.SelectionStack.Count() == bindingsVmInSelectionStack.Count()
                && (this.Context.Editor.SelectionStack.Any() || !this.AllTargets.OfType<IDeletableViewModel>().Any()))
            {
                // Example: a stack of two bindings compares 2 with 2 and is not empty, so the flag
                // is set. A stack of two bindings and one node compares 3 with 2, so it is not.
                onlyBindingElements = true;
            }
            else if (bindingVmDeleteCmd != null)
            {
                // In a mixed selection the user confirms once in Handle, so the helper does not
                // ask again when OverrideExecute runs it.
                bindingVmDeleteCmd.SkipConfirmation = true;
            }
        }

        protected override void Handle()
        {
            // Binding-only deletion skips the element prompt here. DeleteBindings uses the
            // helper's own confirmation, read from DeleteConfirmed.
            if (onlyBindingElements && bindingVmDeleteCmd != null)
            {
                DeleteBindings();
                return;
            }

            if (allElementTargets.Any())
            {
                bool isMultipleItemsSelected = this.IsMultipleItemsSelected();

                var selectedTarget = (ViewModelBase)allElementTargets[0];

                ViewModels.IIncludedTemplate includedTemplateObject = selectedTarget as ViewModels.IIncludedTemplate;
                GraphicDesign graphicDesignModel;

                // An included template is described by the graphic design of the template it
                // refers to. A DeferredPort model is described by its own design, like any other
                // element.
                if (includedTemplateObject == null || selectedTarget.Model is DeferredPort)
                {
                    graphicDesignModel = this.Context.GetGraphicDesign(selectedTarget.Model);
                }
                else
                {
                    graphicDesignModel = this.Context.GetGraphicDesign(includedTemplateObject.GetTargetBaseTemplate());
                }
                // Several items get one generic message and no detail panel. A single item gets
                // the design name inserted into the text, plus a detail list built by
                // ModelToDetailConverter.
                var confirmationMessage = isMultipleItemsSelected ? CommonResources.Resources.TextResources.DeleteMultipleItem : string.Format(CultureInfo.CurrentCulture, CommonResources.Resources.TextResources.DeleteConfirmationMessage, graphicDesignModel.Name);
                ModelToDetailConverter converter = new ModelToDetailConverter(Context);
                var detail = isMultipleItemsSelected ? null : new MessageBoxDetail((List<string>)converter.Convert(selectedTarget.Model, null, graphicDesignModel.Name, null), graphicDesignModel.GraphicResourceKey, Context.ViewFrame);

                if (GetUserConfirmation(confirmationMessage, detail))
                {
                    this.OverrideExecute();
                }
            }
        }

        private bool IsMultipleItemsSelected()
        {
            // Any count above one selects the multi-item message. For example, one element target
            // with a node and a binding in the stack gives a stack count of 2.
            return AllTargets.Count > 1 || allElementTargets.Count > 1 || Context.Editor.SelectionStack.Count() > 1;
        }

        protected override void OverrideExecute()
        {
            List<Binding> bindigList = null;
            if (bindingVmDeleteCmd != null)
            {
                // The helper's Handle has to run before SelectedBindingsModel is read, because it
                // fills that list.
                bindingVmDeleteCmd.Handle();
                bindigList = bindingVmDeleteCmd.SelectedBindingsModel;
            }

            // If there are bindings, they are carried on DeleteElements and run through
            // Context.Execute. Without bindings, the inner command goes through
            // ExecuteExpectedCommand.
            if (bindigList != null && bindigList.Any() && this.InnerCommand is DeleteElements)
            {
                ((DeleteElements)this.InnerCommand).BindingsList = bindigList;
                this.Context.Execute(this.InnerCommand);
            }
            else
            {
                this.Context.ExecuteExpectedCommand(InnerCommand, true, true);
            }
        }

        /// <summary>
        /// If the user refuses, or no binding models were resolved, nothing is executed and the
        /// graph is unchanged.
        /// </summary>
        private void DeleteBindings()
        {
            bindingVmDeleteCmd.Handle();

            if (!bindingVmDeleteCmd.DeleteConfirmed)
            {
                return;
            }

            if (bindingVmDeleteCmd.SelectedBindingsModel.Any())
            {
                var deleteBindingCommand = new DeleteBindings
                {
                    Aggregate = this.Context.Editor.Aggregate,
                    TargetList = bindingVmDeleteCmd.SelectedBindingsModel
                };

                this.Context.Execute(deleteBindingCommand);
            }
        }

        protected override bool CanExecuteEditorCommand()
        {
            bool isEnabled = true;

            if (this.onlyBindingElements)
            {
                isEnabled = true;
            }
            else
            {
                // Outside binding-only mode, the inner command's enabled state decides both
                // enablement and, in IsVisibleCommand, visibility.
                isEnabled = base.InnerCommand.IsEnabled;
            }

            return isEnabled;
        }

        protected override bool IsVisibleCommand()
        {
            bool isVisible = true;

            if (this.onlyBindingElements)
            {
                isVisible = true;
            }
            else
            {
                isVisible = base.InnerCommand.IsEnabled;
            }

            return isVisible;
        }

        protected override bool GetUserConfirmation(string confirmationMessage, object detail)
        {
            // Shows a blocking Yes/No question, titled with the delete action and defaulting to
            // No. It returns true only for Yes. The dialog is associated with the models of all
            // view models in the selection stack.
            return Context.ShowMessageBlockingAll(confirmationMessage, new MessageDialog { CommandHeader = CommonResources.Resources.TextResources.ActionDelete, AssociatedTargets = Context.Editor.SelectionStack.OfType<IViewModel>().Select(v => v.Model).ToList() }, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, detail) == MessageBoxResult.Yes;
        }
    }
}
