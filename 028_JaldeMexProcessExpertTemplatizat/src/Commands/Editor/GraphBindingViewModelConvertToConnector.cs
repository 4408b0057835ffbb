/*
 * Switches selected bindings between graphical links and connectors in the template editor,
 * registered for binding, connector, connector-group and editor view models and for the
 * Ctrl+OemTilde gesture. Initialize picks the menu text from the target's kind, and
 * IsVisibleCommand shows the command only for uniform selections. Handle decides the direction
 * from the selection: graphical bindings become connectors, while connectors and connector groups
 * become graphical links. Every change is issued as its own UpdateBindingType command through the
 * editor context.
 */
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System.Linq;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Converts selected bindings between graphical links and connectors.
    /// </summary>
    [CommandBinding(typeof(GraphBindingViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.Editor, DisplayCategory = 80, DisplayOrder = 14)]
    [CommandBinding(typeof(GraphConnectorGroupViewModel), CommandTriggers.Default, CommandInvokingEnvironments.Editor)]
    [CommandBinding(typeof(GraphConnectorGroupViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.Editor,DisplayCategory = 80, DisplayOrder = 14)]
    [KeyInputGestureBinding(ModifierKeys.Control, new KeyData[] { KeyData.OemTilde })]
    [CommandBinding(typeof(GraphBindingViewModel), CommandTriggers.Default, CommandInvokingEnvironments.Editor)]
    [CommandBinding(typeof(GraphConnectorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.Editor,DisplayCategory = 80, DisplayOrder = 14)]
    [CommandBinding(typeof(GraphConnectorViewModel), CommandTriggers.Default, CommandInvokingEnvironments.Editor)]
    [CommandBinding(typeof(FacetEditorViewModel), CommandTriggers.Default, CommandInvokingEnvironments.Editor)]
    [CommandBinding(typeof(CompositeEditorViewModel), CommandTriggers.Default, CommandInvokingEnvironments.Editor)]
    public class GraphBindingViewModelConvertToConnector : EditorMultiCommand
    {
        /// <summary>
        /// Initialize method
        /// </summary>
        public override void Initialize()
        {
            // Marks the command as one that edits the template. Display text is set here only for
            // binding and connector targets; other targets leave DisplayName unchanged.
            IsEditCommand = true;
            if (this.Target is GraphBindingViewModel)
            {
                this.DisplayName = TextResources.ConvertToConnector;
                return;
            }
            if (this.Target is GraphConnectorViewModel)
            {
                this.DisplayName = TextResources.ConvertToGraphicalLink;
            }
        }

        /// <summary>
        /// Handle execute
        /// </summary>
        protected override void Handle()
        {
            // Enumerable.All is also true for an empty selection, so then the target alone
            // decides; only a connector target enters this branch.
            bool allSelectedAreGroup = this.Context.Editor.SelectionStack.All(x => (x is GraphConnectorViewModel));
            if (allSelectedAreGroup)
            {
                var graphConnectorViewModel = this.Target as GraphConnectorViewModel;
                if (graphConnectorViewModel != null)
                {
                    GraphConnectorGroupViewModel graphConnectorGroupViewModel = graphConnectorViewModel.Parent;
                    // When individual connectors in the group are selected, only those are
                    // converted and the group is collapsed afterwards; otherwise only the target
                    // connector is converted.
                    if (graphConnectorGroupViewModel.SelectedConnectorItems.Any())
                    {
                        foreach (GraphConnectorViewModel child in graphConnectorGroupViewModel.SelectedConnectorItems)
                        {
                            this.ConvertBindingType(child.BindingViewModel.Binding, BindingType.GraphicalLink);
                        }
                        graphConnectorGroupViewModel.IsExpanded = false;
                        return;
                    }
                    this.ConvertBindingType(((GraphConnectorViewModel)this.Target).BindingViewModel.Binding, BindingType.GraphicalLink);
                    return;
                }
            }
            // For any other selection, each binding becomes a connector and each group turns all
            // of its connectors into graphical links; other items are skipped. Example: two
            // bindings plus one group holding three connectors issue five UpdateBindingType
            // commands.
            foreach (var viewModel in this.Context.Editor.SelectionStack)
            {
                if (viewModel is GraphBindingViewModel)
                {
                    this.ConvertBindingType(((GraphBindingViewModel)viewModel).Binding, BindingType.Connector);
                }
                else if (viewModel is GraphConnectorGroupViewModel)
                {
                    foreach (GraphConnectorViewModel connectorViewModel in ((GraphConnectorGroupViewModel)viewModel).ConnectorGroupBindings)
                    {
                        this.ConvertBindingType(connectorViewModel.BindingViewModel.Binding, BindingType.GraphicalLink);
                    }
                }
            }
        }
        /// <summary>
        /// Convert binding type
        /// </summary>
        /// <param name="binding">binding</param>
        /// <param name="type">type of binding</param>
        private void ConvertBindingType(Binding binding, BindingType type)
        {
            // Each call runs one UpdateBindingType command through the context, so a multi-item
            // selection produces one command per binding.
            this.Context.Execute(
                    new UpdateBindingType
                    {
                        Binding = binding,
                        BindingType = type
                    });
        }
        /// <summary>
        /// Set execute status
        /// </summary>
        /// <returns>bool</returns>
        protected override bool CanExecuteEditorCommand()
        {
            // Enablement is never restricted here; whether the item appears is decided in
            // IsVisibleCommand.
            return true;
        }

        /// <summary>
        /// check visible of command
        /// </summary>
        /// <returns>bool</returns>
        protected override bool IsVisibleCommand()
        {
            // Interface templates always hide the command and an empty selection always shows it;
            // a non-empty selection must consist entirely of selected connector groups or pass the
            // helper below.
            var isVisibleCommand = false;
            if (this.Context.BaseTemplate is Interface)
            {
                isVisibleCommand = false;
            }
            else if (this.Context.Editor.SelectionStack.Any())
            {
                if (this.Context.Editor.SelectionStack.All(x => (x is GraphConnectorGroupViewModel && x.IsSelected )))
                {
                    isVisibleCommand = true;
                }
                else
                {
                    isVisibleCommand = this.IsVisibleCommand(isVisibleCommand);
                }
            }
            else
            {
                isVisibleCommand = true;
            }
            return isVisibleCommand;
        }

        // Visible only when every item is a selected binding whose source is not an input value,
        // or every item is a selected connector; a mix of both kinds, or any other item, hides the
        // command. The incoming default is overwritten on every branch.
        private bool IsVisibleCommand(bool isVisibleCommandDefault)
        {
            bool isVisibleCommand = isVisibleCommandDefault;
            if (this.Context.Editor.SelectionStack.All(x => (x is GraphBindingViewModel) && !(((GraphBindingViewModel)x).SourceViewModel is GraphInputValueViewModel) && x.IsSelected))
            {
                isVisibleCommand = true;
            }
            else if (this.Context.Editor.SelectionStack.All(x => (x is GraphConnectorViewModel) && x.IsSelected))
            {
                isVisibleCommand = true;
            }
            else
            {
                isVisibleCommand = false;
            }
            return isVisibleCommand;
        }
    }
}
