using System;
using System.Linq;
using System.Windows.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.CanvasFoundation.Interfaces;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    /// <summary>
    /// Represents connector group view model
    /// </summary>
    public class LinksEditorGraphConnectorGroupViewModel : InteractiveViewModelBase, IGraphicalSelection, IDesignedObject
    {
        /// <summary>
        /// Backing field for IsExpanded
        /// </summary>
        private bool isExpanded;

        /// <summary>
        /// Backing field for ConnectorGroupBindings
        /// </summary>
        private ObservableCollection<LinksEditorGraphConnectorViewModel> connectorGroupBindings;

        /// <summary>
        /// Backing field of ConnectorBinding
        /// </summary>
        private ObservableCollection<LinksEditorGraphConnectorViewModel> connectorBinding;
        
        /// <summary>
        /// Backing field for SelectedConnector
        /// </summary>
        private LinksEditorGraphConnectorViewModel selectedConnector;

        /// <summary>
        /// Backing field for SelectedConnectorItems
        /// </summary>
        private ObservableCollection<object> selectedConnectorItems;

        /// <summary>
        /// Backing field for ConnectorExpandChecked property.
        /// </summary>
        private bool connectorExpandChecked;

        /// <summary>
        /// Backing field for ConnectorExpandButtonVisible property.
        /// </summary>
        private bool connectorExpandButtonVisible;

        /// <summary>
        /// Backing field for whethere the connector is selected.
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Gets or sets a value indicating whether this connector is expanded.
        /// </summary>
        /// <value>
        /// <c>true</c> in case of a connector is expanded, otherwise <c>false</c>.
        /// </value>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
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
                    this.RaiseViewModelPropertyChanged(() => this.IsExpanded);
                }
            }
        }

        /// <summary>
        /// Gets or sets the connector group bindings - the connector controls associated with this connector group.
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public ObservableCollection<LinksEditorGraphConnectorViewModel> ConnectorGroupBindings
        {
            get
            {
                return this.connectorGroupBindings;
            }

            private set
            {
                if (this.connectorGroupBindings != value)
                {
                    this.connectorGroupBindings = value;
                    this.RaiseViewModelPropertyChanged(() => this.ConnectorGroupBindings);
                }
            }
        }

        /// <summary>
        /// Gets or sets the connector binding - the connector control associated with this connector group
        /// that is visible on the graph.
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public ObservableCollection<LinksEditorGraphConnectorViewModel> ConnectorBinding
        {
            get
            {
                return this.connectorBinding;
            }

            set
            {
                if (this.connectorBinding != value)
                {
                    this.connectorBinding = value;
                    this.RaiseViewModelPropertyChanged(() => this.ConnectorBinding);
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected connector of the connector group that is linked to this instance.
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public LinksEditorGraphConnectorViewModel SelectedConnector
        {
            get
            {
                return this.selectedConnector;
            }

            set
            {
                if (this.selectedConnector != value)
                {
                    this.selectedConnector = value;
                    this.RaiseViewModelPropertyChanged(() => this.SelectedConnector);
                }
            }
        }

        /// <summary>
        /// Gets or sets the all the selected connectors within this node.
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public ObservableCollection<object> SelectedConnectorItems
        {
            get
            {
                return this.selectedConnectorItems;
            }

            set
            {
                if (this.selectedConnectorItems != value)
                {
                    this.selectedConnectorItems = value;
                    this.RaiseViewModelPropertyChanged(() => this.SelectedConnectorItems);
                }
            }
        }

        /// <summary>
        /// Gets or sets the direction of the connectors grouped in this instance.
        /// </summary>
        public PortDirection PortDirection
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the ConnectorExpandChecked property
        /// Denotes if 'ConnectorExpandButton' control is in checked state
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public bool ConnectorExpandChecked
        {
            get
            {
                return this.connectorExpandChecked;
            }

            set
            {
                if (this.connectorExpandChecked != value)
                {
                    this.connectorExpandChecked = value;
                    this.RaiseViewModelPropertyChanged(() => this.ConnectorExpandChecked);
                }
            }
        }

        /// <summary>
        /// Gets or sets the ConnectorExpandButtonVisible property
        /// Denotes if 'ConnectorExpandButton' control is in visible or hidden state
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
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
                    this.RaiseViewModelPropertyChanged(() => this.ConnectorExpandButtonVisible);
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the instance is selected.
        /// </summary>
        [JaldeMex.ProcessExpert.ClientEssentials.UIFramework.RaisePropertyChangedAttribute]
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.RaiseViewModelPropertyChanged(() => this.IsSelected);
                }
            }
        }

        /// <summary>
        /// Gets or sets the shape geometry for this instance.
        /// </summary>
        /// <value>
        /// The shape geometry.
        /// </value>
        public GraphicDesign GraphicDesign
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the binding view model that connectors in this group refer to.
        /// </summary>
        public EdgeViewModel BindingViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinksEditorGraphConnectorGroupViewModel"/> class.
        /// </summary>
        /// <param name="model">The Model</param>
        /// <param name="frame">The Frame</param>
        public LinksEditorGraphConnectorGroupViewModel(object model, IViewFrame frame)
          : base(model, frame)
        {
            this.ConnectorBinding = new ObservableCollection<LinksEditorGraphConnectorViewModel>();
            this.ConnectorGroupBindings = new ObservableCollection<LinksEditorGraphConnectorViewModel>();            
            this.SelectedConnectorItems = new ObservableCollection<object>();
        }

        /// <summary>
        /// Adds connector bindings to group binding
        /// </summary>
        /// <param name="connector">connector control</param>
        public void AddConnectorBinding(LinksEditorGraphConnectorViewModel connector)
        {
            // ConnectorBinding holds at most one entry, the connector shown on the graph; the
            // first connector added becomes that visible one.
            if (!ConnectorBinding.Any())
            {
                ConnectorBinding.Add(connector);
            }

            // Every connector, including the visible one, is also kept in the full group list.
            ConnectorGroupBindings.Add(connector);
            // With zero or one connector there is nothing to expand, so the button is hidden and
            // unchecked.
            if (ConnectorGroupBindings.Count <= 1)
            {
                this.ConnectorExpandChecked = false;
                this.ConnectorExpandButtonVisible = false;
                return;
            }

            // From the second connector on, the expand button appears; its checked state is left
            // unchanged.
            this.ConnectorExpandButtonVisible = true;
        }

        /// <summary>
        /// Removes connector bindings from group binding
        /// </summary>
        /// <param name="connector">connector control</param>
        public void RemoveConnectorBinding(LinksEditorGraphConnectorViewModel connector)
        {
            // Removing the visible connector leaves ConnectorBinding empty until it is refilled
            // below.
            if (this.ConnectorBinding.Contains(connector))
            {
                this.ConnectorBinding.Remove(connector);
            }

            ConnectorGroupBindings.Remove(connector);
            // always have one connector in ConnectorBinding if ConnectorGroupBindings has some
            if (!this.ConnectorBinding.Any() && this.ConnectorGroupBindings.Any())
            {
                // Keeps the rule that one connector is visible while the group is not empty,
                // promoting the first remaining one. Example: removing the visible A from A, B, C
                // shows B.
                this.ConnectorBinding.Add(this.ConnectorGroupBindings.FirstOrDefault());
            }

            // Dropping back to one or zero connectors hides and unchecks the expand button.
            if (ConnectorGroupBindings.Count <= 1)
            {
                this.ConnectorExpandChecked = false;
                this.ConnectorExpandButtonVisible = false;
                return;
            }

            this.ConnectorExpandButtonVisible = true;
        }

        /// <summary>
        /// This method is called to retrieve the commands valid for the context menu
        /// </summary>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                // No menu commands are offered unless the frame content is a FrameViewModel; the
                // getter then returns null.
                var frameViewModel = Frame.Content as FrameViewModel;
                if (frameViewModel != null)
                {
                    // Connectors selected inside this group take precedence over the ports
                    // selected on the graph.
                    if (this.ConnectorGroupBindings.Any(x => x.IsSelected))
                    {
                        var selectedConnectors = this.ConnectorGroupBindings.Where(x => x.IsSelected);
                        // One selected connector gets that connector's own context menu.
                        if (selectedConnectors.Count() == 1)
                        {
                            var selectedConnector = selectedConnectors.FirstOrDefault();
                            return this.Frame.DomainObjectService.GetContextMenuCommands(selectedConnector.Model, selectedConnector);
                        }

                            // Several selected connectors get the multi-selection menu, passing a
                            // null model and the first connector as the lead view model.
                            return this.Frame.DomainObjectService.GetContextMenuCommandsForSelection(
                                   null, selectedConnectors.FirstOrDefault(), ObservableViewModelBase.SelectedModelToViewModelMap(selectedConnectors));
                    }

                    // Falls back to the graph's port selection, keeping only port tags that are
                    // view models.
                    var selectedViewModels = frameViewModel.GraphBinder.BaseGraph.Selection.SelectedPorts.Select(item => item.Tag).OfType<IViewModel>().ToList();

                    // Several selected ports get the multi-selection menu with the first port as
                    // the lead item.
                    if (selectedViewModels.Count > 1)
                    {
                        var vm = selectedViewModels.First();
                        return this.Frame.DomainObjectService.GetContextMenuCommandsForSelection(vm.Model, vm, ObservableViewModelBase.SelectedModelToViewModelMap(selectedViewModels));
                    }

                    if (selectedViewModels.Count == 1)
                    {
                        var vm = selectedViewModels.First();
                        return this.Frame.DomainObjectService.GetContextMenuCommands(vm.Model, vm);
                    }
                }

                // Null when nothing relevant is selected.
                return null;
            }
        }

        #region IGraphicalSelection

        /// <summary>
        /// Method to handle updated selection event.
        /// </summary>
        public void UpdatedGraphicalSelection()
        {
        }

        #endregion
    }
}
