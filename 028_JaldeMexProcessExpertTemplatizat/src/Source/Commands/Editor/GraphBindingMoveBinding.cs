/*
 * Opens a move-binding dialog for one binding in the graph editor, reached from a connector, a
 * connector group or a binding itself. CanExecuteEditorCommand filters out the All editor mode,
 * multi-item selections and selected groups holding more than one binding. It then builds the
 * MoveBindingViewModel that Handle later shows, so that field is filled only as a side effect of
 * the enablement check. Handle clears the node selection, shows the dialog blocking only its owner
 * frame, and then collapses a connector's parent group. Visibility is decided separately from
 * enablement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.UI;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph.Dialogs;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using Root = JaldeMex.ProcessExpert.Templatization.Root;
using Interface = JaldeMex.ProcessExpert.Templatization.Interface;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using yWorks.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.Commands.Editor
{
    [CommandBinding(typeof(GraphConnectorViewModel), CommandTriggers.ContextMenu | CommandTriggers.Control, CommandInvokingEnvironments.Editor, DisplayOrder = 16, DisplayCategory = 80)]
    [CommandBinding(typeof(GraphConnectorGroupViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.Editor, DisplayOrder = 16, DisplayCategory = 80)]
    [CommandBinding(typeof(GraphBindingViewModel), CommandTriggers.ContextMenu | CommandTriggers.Control, CommandInvokingEnvironments.Editor, DisplayOrder = 16, DisplayCategory = 80)]
    public class GraphBindingMoveBinding : EditorCommand
    {
        /// <summary>
        /// Created in CanExecuteEditorCommand and used as the dialog's DataContext in Handle, so
        /// Handle relies on that check having run first for the current target.
        /// </summary>
        private MoveBindingViewModel viewModel;

        public override void Initialize()
        {
            DisplayName = TextResources.MoveBinding;
        }

        protected override void Handle()
        {
            this.RemoveNodeSelections();

            GraphBindingViewModel bindingViewModel = this.GetGraphBindingViewModelFromTarget();

            // The dialog title is the full identifier of the binding's Destination.
            this.Context.ShowDialogBlockingOnlyOwnerFrame(new MoveBindingDialog()
            {
                Title = Helper.GetFullIdentifier(bindingViewModel.Destination, bindingViewModel.Destination as JaldeMex.ProcessExpert.Core.ObjectContracts.IIdentifiable),
                DataContext = this.viewModel,
                MaximizeButtonVisibility = Visibility.Visible
            });

            // Runs after the dialog call returns; only a connector target has a parent group to
            // collapse.
            this.CollapseConnectorGroup();
        }

        private void RemoveNodeSelections()
        {
            // Any link in this chain may be null; with no base graph the selection is left as it
            // is.
            YBaseGraph baseGraph = this.Context?.Graph?.Binder?.BaseGraph;
            if (baseGraph != null)
            {
                var nodes = baseGraph.Selection.SelectedNodes;
                baseGraph.SelectionManager.UnselectGraphItems(nodes);
            }
        }

        protected override bool CanExecuteEditorCommand()
        {
            bool result = false;

            if (this.Context.Editor.Mode == ConnectorEditorMode.All)
            {
                result = false;
            }
            else if (this.Context.Editor.SelectionStack.Distinct().Count() > 1)
            {
                result = false;
            }
            else
            {
                // Only groups still marked IsSelected are counted.
                List<GraphConnectorGroupViewModel> selectedConnectorGroups = this.Context.Editor.SelectionStack.Distinct().OfType<GraphConnectorGroupViewModel>().Where(c => c.IsSelected).ToList();
                if (this.IsConnectorGroupsSelected(selectedConnectorGroups))
                {
                    result = false;
                }
                else
                {
                    // The view model is rebuilt on every check and kept for Handle.
                    this.viewModel = new MoveBindingViewModel(this.Context.ViewFrame, this.GetGraphBindingViewModelFromTarget(), this.Target);
                    // An empty Collection disables the command, while a null Collection still
                    // passes on to the base check.
                    if (this.viewModel == null || (this.viewModel.Collection != null && this.viewModel.Collection.Count == 0))
                    {
                        result = false;
                    }
                    else
                    {
                        result = base.CanExecuteEditorCommand();
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Example: one selected group with 2 bindings returns true; one group with 1 binding, or
        /// no group, returns false; 2 groups return true whatever their bindings.
        /// </summary>
        private bool IsConnectorGroupsSelected(List<GraphConnectorGroupViewModel> selectedGroupItems)
        {
            return selectedGroupItems.Count > 1 || (selectedGroupItems.Count == 1 && selectedGroupItems[0].ConnectorGroupBindings.Count > 1);
        }

/// <summary>
/// A connector whose parent has Input direction is shown even on an Interface template; otherwise
/// the command is hidden on Interface templates and shown only for a binding target, so a connector
/// group or an output connector never makes it visible.
/// </summary>
protected override bool IsVisibleCommand()
{
	bool result = false;

	GraphConnectorViewModel connector = this.Target as GraphConnectorViewModel;
	if (connector != null && connector.Parent != null && connector.Parent.Direction == PortDirection.Input)
	{
		result = true;
	}
	else if (this.Context.BaseTemplate is Interface)
	{
		result = false;
	}
	else
	{
		result = this.Target is GraphBindingViewModel;
	}

	return result;
}

        /// <summary>
        /// Maps a connector to its BindingViewModel and returns a binding target as it is; any
        /// other target, including a connector group, yields null.
        /// </summary>
        private GraphBindingViewModel GetGraphBindingViewModelFromTarget()
        {
            GraphBindingViewModel result = null;
            if (this.Target is GraphConnectorViewModel)
            {
                result = ((GraphConnectorViewModel)this.Target).BindingViewModel;
            }
            else
            {
                var bindingViewModel = this.Target as GraphBindingViewModel;
                if (bindingViewModel != null)
                {
                    result = bindingViewModel;
                }
                else
                {
                    result = null;
                }
            }

            return result;
        }

        private void CollapseConnectorGroup()
        {
            if (this.Target is GraphConnectorViewModel)
            {
                ((GraphConnectorViewModel)this.Target).Parent.IsExpanded = false;
            }
        }
    }
}
