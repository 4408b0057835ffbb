/*
 * Groups the connectors that share one port direction of a graph item and coordinates selection
 * between the group, its connectors and the editor. AddConnectorBinding and RemoveConnectorBinding
 * keep ConnectorGroupBindings as the full member list and ConnectorBinding as a single
 * representative, and both set the expand button from the group size. Checking the expand toggle
 * arms clearSelectedItems, so the next Ctrl-selection of a connector queues a pass that clears the
 * graph and editor selection. Commands picks the context menu from, in order: the selected
 * connector items, the selected connector, the representative, or the wider editor selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Helpers;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Application = System.Windows.Application;
    public class GraphConnectorGroupViewModel : GraphObject, IDeletableBindingViewModel
    {
        #region Variables

        private bool isExpanded;
        /// <summary>
        /// Every connector in the group, in the order added.
        /// </summary>
        private ObservableCollection<GraphConnectorViewModel> connectorGroupBindings;
        /// <summary>
        /// Holds at most one connector, the group's representative, as long as only the add and
        /// remove methods below change it.
        /// </summary>
        private ObservableCollection<GraphConnectorViewModel> connectorBinding;
        private GraphConnectorViewModel selectedConnector;
        /// <summary>
        /// Mirrors every assignment to ConnectorExpandChecked. While it is true, a Ctrl-selection
        /// of a connector queues a selection clear, and that queued action resets it to false.
        /// </summary>
        private bool clearSelectedItems;
        private ObservableCollection<object> selectedConnectorItems;
        private bool connectorExpandChecked;
        private bool connectorExpandButtonVisible;

        #endregion

        #region Properties

        [RaisePropertyChanged]
        public bool IsExpanded
        {
            get
            {
                return this.isExpanded;
            }
            set
            {
                if (this.isExpanded != value)
                {
                    this.isExpanded = value;
                    this.RaiseViewModelPropertyChanged("IsExpanded");
                }
            }
        }

        [RaisePropertyChanged]
        public ObservableCollection<GraphConnectorViewModel> ConnectorGroupBindings
        {
            get
            {
                return this.connectorGroupBindings;
            }
            set
            {
                if (!ReferenceEquals(this.connectorGroupBindings, value))
                {
                    this.connectorGroupBindings = value;
                    this.RaiseViewModelPropertyChanged("ConnectorGroupBindings");
                }
            }
        }

        [RaisePropertyChanged]
        public ObservableCollection<GraphConnectorViewModel> ConnectorBinding
        {
            get
            {
                return this.connectorBinding;
            }
            set
            {
                if (!ReferenceEquals(this.connectorBinding, value))
                {
                    this.connectorBinding = value;
                    this.RaiseViewModelPropertyChanged("ConnectorBinding");
                }
            }
        }

        /// <summary>
        /// Fixed by the constructor and separate from the settable Direction property below.
        /// </summary>
        public PortDirection PortDirection { get; private set; }

        public GraphConnectorViewModel SelectedConnector
        {
            get
            {
                return this.selectedConnector;
            }
            // Raises the change even when the same connector is set again. The clear below runs
            // only when the expand toggle armed it and Ctrl is the only modifier held.
            set
            {
                this.selectedConnector = value;
                this.RaiseViewModelPropertyChanged("SelectedConnector");
                if (this.clearSelectedItems)
                {
                    if (Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        // Queued at Background priority, so it runs after the current input is
                        // handled. The flag is reset only inside the queued action, so a second
                        // Ctrl-selection before it runs queues a second pass.
                        Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                        {
                            this.clearSelectedItems = false;

                            BaseTemplateEditorContext context = (BaseTemplateEditorContext)this.Frame.ContextInfo;
                            YDefaultGraphBinder yDefaultGraphBinder = (YDefaultGraphBinder)context.Editor.Graph.Binder;

                            yDefaultGraphBinder.BaseGraph.SelectionManager.UnselectAllGraphItems(false, false, true);

                            // Collects only the connector groups still marked selected. The first
                            // of them starts the recursive unselect.
                            List<GraphConnectorGroupViewModel> connectors = context.Editor.SelectionStack.OfType<GraphConnectorGroupViewModel>().Where(x => x.IsSelected).ToList();
                            if (connectors.Any())
                            {
                                this.ClearConnectorsSelection(connectors[0]);
                            }

                            context.Editor.CleanSelection();
                        }));
                    }
                }
            }
        }

        /// <summary>
        /// Unselects the given object, then queries the selection stack again for connector groups
        /// still selected and recurses on the first. Each call therefore clears one group. For
        /// example, with groups A and B selected, A is cleared, the query finds B, B is cleared,
        /// and the next query is empty so it stops.
        /// </summary>
        private void ClearConnectorsSelection(GraphObject selection)
        {
            selection.IsSelected = false;
            List<GraphConnectorGroupViewModel> selectedConnectors = ((BaseTemplateEditorContext)this.Frame.ContextInfo).Editor.SelectionStack.OfType<GraphConnectorGroupViewModel>().Where(x => x.IsSelected).ToList();
            
            if (selectedConnectors.Any())
            {
                ClearConnectorsSelection(selectedConnectors[0]);
            }
        }

        [RaisePropertyChanged]
        public ObservableCollection<object> SelectedConnectorItems
        {
            get
            {
                return this.selectedConnectorItems;
            }
            set
            {
                if (!ReferenceEquals(this.selectedConnectorItems, value))
                {
                    this.selectedConnectorItems = value;
                    this.RaiseViewModelPropertyChanged("SelectedConnectorItems");
                }
            }
        }

        public PortDirection Direction { get; set; }

        public bool ConnectorExpandChecked
        {
            get
            {
                return this.connectorExpandChecked;
            }
            set
            {
                this.connectorExpandChecked = value;
                this.clearSelectedItems = value;
                this.RaiseViewModelPropertyChanged("ConnectorExpandChecked");
            }
        }

        [RaisePropertyChanged]
        public bool ConnectorExpandButtonVisible
        {
            get
            {
                return this.connectorExpandButtonVisible;
            }
            set
            {
                if (this.connectorExpandButtonVisible != value)
                {
                    this.connectorExpandButtonVisible = value;
                    this.RaiseViewModelPropertyChanged("ConnectorExpandButtonVisible");
                }
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Starts with empty collections so the add and remove methods and Commands can use them
        /// without null checks.
        /// </summary>
        public GraphConnectorGroupViewModel(object model, IViewFrame frame, PortDirection portDirection)
            : base(model, frame)
        {
            this.ConnectorBinding = new ObservableCollection<GraphConnectorViewModel>();
            this.ConnectorGroupBindings = new ObservableCollection<GraphConnectorViewModel>();
            this.SelectedConnectorItems = new ObservableCollection<object>();
            this.PortDirection = portDirection;
        }

        #endregion
        
        #region Methods

        /// <summary>
        /// The first connector added becomes the representative in ConnectorBinding, and later ones
        /// only join the group. For example, adding A then B leaves ConnectorBinding = [A],
        /// ConnectorGroupBindings = [A, B] and the expand button visible. With a single member, the
        /// toggle is unchecked and the button hidden.
        /// </summary>
        public void AddConnectorBinding(GraphConnectorViewModel connector)
        {
            if (!this.ConnectorBinding.Any())
            {
                this.ConnectorBinding.Add(connector);
            }

            this.ConnectorGroupBindings.Add(connector);
            if (this.ConnectorGroupBindings.Count > 1)
            {
                this.ConnectorExpandButtonVisible = true;
            }
            else
            {
                // Unchecking also sets clearSelectedItems to false through the
                // ConnectorExpandChecked setter.
                this.ConnectorExpandChecked = false;
                this.ConnectorExpandButtonVisible = false;      
            }
        }

        /// <summary>
        /// If the removed connector was the representative, the first remaining member takes its
        /// place. For example, removing A from [A, B] makes B the representative, leaves one member
        /// and hides the button. Removing a connector that is not in the group changes neither list
        /// but still recomputes the button state.
        /// </summary>
        public void RemoveConnectorBinding(GraphConnectorViewModel connector)
        {
            if (this.ConnectorBinding.Contains(connector))
            {
                this.ConnectorBinding.Remove(connector);
            }

            this.ConnectorGroupBindings.Remove(connector);
            if (!this.ConnectorBinding.Any() && this.ConnectorGroupBindings.Any())
            {
                this.ConnectorBinding.Add(this.ConnectorGroupBindings.FirstOrDefault());
            }
            
            if (this.ConnectorGroupBindings.Count > 1)
            {
                this.ConnectorExpandButtonVisible = true;
            }
            else
            {
                this.ConnectorExpandChecked = false;
                this.ConnectorExpandButtonVisible = false;
            }    
        }
        
        /// <summary>
        /// Empties both lists and resets the toggle and button, as for a group of zero members.
        /// </summary>
        public void RemoveAllConnectorBindings()
        {
            this.ConnectorBinding.Clear();
            this.ConnectorGroupBindings.Clear();
            this.ConnectorExpandChecked = false;
            this.ConnectorExpandButtonVisible = false;
        }
        
        #endregion

        #region IContextViewModel Overrides

        /// <summary>
        /// Chosen by precedence. With more than one connector item selected, it uses the first
        /// item's own commands. Otherwise it uses the selected connector, then the representative,
        /// but each only when the editor selection holds no IDeletableViewModel. Otherwise it uses
        /// commands for the editor selection with this group left out. deletableSelection is a lazy
        /// query, so it reads the selection stack each time Any() is called.
        /// </summary>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                IEnumerable<ICommand> commands = new List<ICommand>();
                List<GraphConnectorViewModel> graphConnectors = this.SelectedConnectorItems.OfType<GraphConnectorViewModel>().ToList();
                var deletableSelection = this.EditorContext.Editor.SelectionStack.OfType<IDeletableViewModel>();

                if (this.SelectedConnectorItems.Count > 1)
                {
                    // Casts the first item, so in this branch SelectedConnectorItems is expected
                    // to hold GraphConnectorViewModel instances.
                    commands = ((GraphConnectorViewModel)this.SelectedConnectorItems.First()).Commands;
                }
                else if (this.SelectedConnector != null && !deletableSelection.Any())
                {
                    commands = this.Frame.DomainObjectService.GetContextMenuCommands(this.SelectedConnector.Model, this.SelectedConnector, null, false);
                }
                else if (this.ConnectorBinding.Any() && !deletableSelection.Any())
                {
                    GraphConnectorViewModel connector = this.ConnectorBinding.FirstOrDefault();
                    object model = connector != null ? connector.Model : null;
                    commands = this.Frame.DomainObjectService.GetContextMenuCommands(model, connector, null, false);
                }
                else
                {
                    // This group is left out of the list passed along, because its own model and
                    // view model are already the first two arguments.
                    commands = this.Frame.DomainObjectService.GetContextMenuCommandsForSelection(this.Model, this, ObservableViewModelBase.SelectedModelToViewModelMap(this.EditorContext.Editor.SelectionStack.OfType<IViewModel>().Where(s => !s.Equals(this)).ToList()));
                }
                return commands;
            }
        }


        #endregion

        #region Private methods

        /// <summary>
        /// Unselects every object on the editor's selection stack except graphObject. An empty
        /// stack, or one holding only graphObject, changes nothing.
        /// </summary>
        internal void RemoveSelectionOnGraphObjects(GraphObject graphObject)
        {
            if (this.EditorContext.Editor.SelectionStack.Count > 0)
            {
                IEnumerable<GraphObject> selectionStack = this.EditorContext.Editor.SelectionStack.Where(e => !e.Equals(graphObject));

                if (selectionStack.Any())
                {
                    // The filtered query reads the live selection stack, which changing IsSelected
                    // may alter. It is therefore copied into a list before the loop.
                    List<GraphObject> selectionList = new List<GraphObject>();
                    selectionList.AddRange(selectionStack);

                    foreach (var selection in selectionList)
                    {
                        selection.IsSelected = false;
                    }
                }
            }
        }

        #endregion
    }
}
