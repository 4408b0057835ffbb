/*
 * Implements a Ctrl+G "Go To" editor command that jumps from a graph connector, or a connector
 * group, to the graph object at the opposite end of its binding. CanExecuteEditorCommand combines
 * the editor's selection stack with the command targets through IsSelectedGroupItems and the two
 * EnableGoToCommandOnMultiSelection overloads. Those checks turn the command off whenever more
 * than one target is involved; otherwise selection counts and binding counts decide. Handle
 * resolves a connector, clears other selections through UnSelectGraphObjects, brings the opposite
 * endpoint into view and then collapses the connector's parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.G)]
    [CommandBinding(typeof(GraphConnectorGroupViewModel), CommandTriggers.DoInvoke, CommandInvokingEnvironments.Editor)]
    [CommandBinding(typeof(GraphConnectorGroupViewModel), CommandTriggers.Test, CommandInvokingEnvironments.Editor, DisplayCategory = 80, DisplayOrder = 15, SharedBehaviorGroup = "GoTo")]
    [CommandBinding(typeof(GraphConnectorViewModel), CommandTriggers.DoInvoke, CommandInvokingEnvironments.Editor)]
    [CommandBinding(typeof(GraphConnectorViewModel), CommandTriggers.Test, CommandInvokingEnvironments.Editor, DisplayCategory = 80, DisplayOrder = 15, SharedBehaviorGroup = "GoTo")]
    public class GraphConnectorViewModelGoTo : EditorMultiCommand, IWellKnownCommandHolder
    {
        public UserCommand InnerCommand { get; set; }

        public override void Initialize()
        {
            DisplayName = TextResources.GoTo;
        }

        protected override bool CanExecuteEditorCommand()
        {
            // Distinct makes each group in the selection stack count once, and only groups still
            // flagged IsSelected are kept.
            var selectedGroupItems = Context.Editor.SelectionStack.Distinct().OfType<GraphConnectorGroupViewModel>().Where(c => c.IsSelected).ToList();
            var returnValue = false;
            // A true result from IsSelectedGroupItems disables the command. Because that method
            // returns true whenever there is more than one target, the final else branch is
            // reached only with zero targets.
            if (IsSelectedGroupItems(selectedGroupItems))
            {
                returnValue = false;
            }
            else if (AllTargets.Count == 1)
            {
                // A single target enables the command only if it is a connector or a connector
                // group.
                returnValue = AllTargets.Any(item => item is GraphConnectorViewModel) || AllTargets.Any(item => item is GraphConnectorGroupViewModel);
            }
            else
            {
                returnValue = true;
            }

            return returnValue;
        }

        private bool IsSelectedGroupItems(List<GraphConnectorGroupViewModel> selectedGroupItems)
        {
            // Returns true, which blocks the command, when there are several targets, several
            // selected groups, or one selected group with more than one binding. For example, one
            // selected group with 3 bindings fails the inner test and falls through to return
            // true. In every other case the multi-selection check decides.
            if (AllTargets.Count <= 1 && selectedGroupItems.Count <= 1)
            {
                if (selectedGroupItems.Count != 1 || selectedGroupItems[0].ConnectorGroupBindings.Count <= 1)
                {
                    return !EnableGoToCommandOnMultiSelection();
                }
            }

            return true;
        }

        private bool EnableGoToCommandOnMultiSelection()
        {
            // Remains null unless there is exactly one target and that target is a connector. It
            // is then handed to the overload below.
            dynamic targetConnector = null;
            if (AllTargets.Count == 1)
            {
                targetConnector = AllTargets[0] as GraphConnectorViewModel;
            }

            var enableGoToCommandOnMultiSelection = false;
            // With exactly one distinct selected item, the command is enabled unless the target
            // connector's parent has more than one selected connector. A null targetConnector
            // makes the lifted comparison null > 1 false, so a non-connector target enables the
            // command.
            if (Context.Editor.SelectionStack.Distinct().Where(c => c.IsSelected).Count() == 1)
            {
                targetConnector = AllTargets[0] as GraphConnectorViewModel;
                enableGoToCommandOnMultiSelection = !(targetConnector?.Parent.SelectedConnectorItems.Count > 1);
            }
            else if (AllTargets.Count == 1)
            {
                enableGoToCommandOnMultiSelection = EnableGoToCommandOnMultiSelection(targetConnector, enableGoToCommandOnMultiSelection);
            }
            else
            {
                enableGoToCommandOnMultiSelection = false;
            }

            return enableGoToCommandOnMultiSelection;
        }

        /// <summary>
        /// Reached when there is one target but the selection does not hold exactly one selected
        /// item.
        /// </summary>
        private bool EnableGoToCommandOnMultiSelection(GraphConnectorViewModel targetConnector, bool enableGoToCommandOnMultiSelectionDefault)
        {
            var goToCommandIsEnable = enableGoToCommandOnMultiSelectionDefault;
            // With an empty selection stack, connector targets are checked first. The first target
            // is cast to a connector and enabled unless its parent has more than one selected
            // connector.
            if (Context.Editor.SelectionStack.Count == 0)
            {
                if (AllTargets.Any(item => item is GraphConnectorViewModel))
                {
                    targetConnector = AllTargets[0] as GraphConnectorViewModel;
                    goToCommandIsEnable = !(targetConnector?.Parent.SelectedConnectorItems.Count > 1);
                    return goToCommandIsEnable;
                }
            }

            if (Context.Editor.SelectionStack.Count == 0)
            {
                if (AllTargets.Any(item => item is GraphConnectorGroupViewModel))
                {
                    var targetConnectorGroup = AllTargets[0] as GraphConnectorGroupViewModel;
                    // A group target must itself be selected and have at most one binding. For
                    // example, a selected group with 2 bindings yields false.
                    goToCommandIsEnable = targetConnectorGroup.IsSelected && targetConnectorGroup.ConnectorGroupBindings.Count <= 1;
                    return goToCommandIsEnable;
                }
            }

            if (AllTargets.Any(item => item is GraphConnectorViewModel) || AllTargets.Any(item => item is GraphConnectorGroupViewModel))
            {
                // When the stack is not empty, the command is enabled only if the stack holds
                // exactly one entry.
                goToCommandIsEnable = Context.Editor.SelectionStack.Count == 1;
            }
            else
            {
                goToCommandIsEnable = false;
            }

            return goToCommandIsEnable;
        }

        protected override void Handle()
        {
            // Members are resolved at runtime through dynamic. A group target is replaced by its
            // first connector binding.
            dynamic graphConnectorViewModel = Target as GraphConnectorViewModel;
            dynamic newModel = null;
            if (graphConnectorViewModel == null)
            {
                graphConnectorViewModel = (Target as GraphConnectorGroupViewModel).ConnectorBinding[0];
            }

            newModel = graphConnectorViewModel.BindingViewModel;

            BindableGoTo srcName = new BindableGoTo(newModel.SourceViewModel, true) { DisplayName = Helper.GetFullIdentifier(newModel.Source, newModel.SourceViewModel as IIdentifiable) };
            var dstName = new BindableGoTo(newModel.DestinationViewModel, false) { DisplayName = Helper.GetFullIdentifier(newModel.Destination, newModel.DestinationViewModel as IIdentifiable) };
            // A destination connector navigates to the source end, and any other connector
            // navigates to the destination end. Each branch first deselects other objects, then
            // scrolls the endpoint into view, then asks the parent to remove selection on it.
            if (graphConnectorViewModel.IsDestinationConnector)
            {
                UnSelectGraphObjects(newModel.SourceViewModel);
                Context.Editor.Graph.BringElementIntoView(newModel.SourceViewModel);
                graphConnectorViewModel.Parent.RemoveSelectionOnGraphObjects(newModel.SourceViewModel);
            }
            else
            {
                UnSelectGraphObjects(newModel.DestinationViewModel);
                Context.Editor.Graph.BringElementIntoView(newModel.DestinationViewModel);
                graphConnectorViewModel.Parent.RemoveSelectionOnGraphObjects(newModel.DestinationViewModel);
            }

            var connectorViewModel = graphConnectorViewModel as GraphConnectorViewModel;
            // After navigating, the parent is collapsed if one exists.
            if (connectorViewModel.Parent != null) connectorViewModel.Parent.IsExpanded = false;
        }

        private void UnSelectGraphObjects(GraphObject graphObject)
        {
            // Nothing is deselected when the selection stack is empty.
            if (Context.Editor.SelectionStack.Count > 0)
            {
                // Skips null entities, entities with no model, and the target itself, compared by
                // Equals on both the view model and its model, so the endpoint keeps its
                // selection.
                foreach (var e in Context.Editor.Graph.Factories.GetEntitiesViewModel().Where(e => e != null && e.Model != null && !e.Equals(graphObject) && !e.Model.Equals(graphObject.Model) && e.IsSelected))
                {
                    e.IsSelected = false;
                }

                // ToList takes a snapshot, so the loop runs over a fixed list even if deselecting
                // items changes the stack.
                var findSelectedTargets = Context.Editor.SelectionStack.Where(e => !e.Equals(graphObject)).ToList();
                if (findSelectedTargets.Any())
                {
                    foreach (GraphObject e in findSelectedTargets)
                    {
                        e.IsSelected = false;
                    }
                }
            }
        }
    }
}
