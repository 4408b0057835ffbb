using System.ComponentModel;
using JaldeMex.ProcessExpert.CanvasFoundation.Interfaces;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Port;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    #region GraphBindingViewModel
    /// <summary>
    /// GraphBindingViewModel
    /// </summary>
    public class GraphBindingViewModel : GraphObject, IGraphBinding, IDeletableBindingViewModel, IBindingMovable
    {
        #region Fields
        /// <summary>
        /// Backing field of <see cref="IsOptimized"/>.
        /// </summary>
        private bool _isOptimized;
        #endregion Fields

        #region Property
        /// <summary>
        /// Gets the binding.
        /// </summary>
        /// <value>
        /// The binding.
        /// </value>
        public Binding Binding { get { return (Binding)Model; } }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>
        /// The source.
        /// </value>
        public object Source { get { return Binding.Source; } }

        /// <summary>
        /// Gets the destination.
        /// </summary>
        /// <value>
        /// The destination.
        /// </value>
        public object Destination { get { return Binding.Destination; } }

        /// <summary>
        /// Gets or sets the source View model.
        /// </summary>
        /// <value>
        /// The source V view model.
        /// </value>
        public IPortContainer SourceViewModel { get; set; }

        /// <summary>
        /// Gets or sets the destination View model.
        /// </summary>
        /// <value>
        /// The destination V view model.
        /// </value>
        public IPortContainer DestinationViewModel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is converting.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is converting; otherwise, <c>false</c>.
        /// </value>
        public bool IsConverting { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is optimized.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is optimized; otherwise, <c>false</c>.
        /// </value>
        [RaisePropertyChanged]
        public bool IsOptimized
        {
            get { return _isOptimized; }
            set
            {
                // The change is raised only when the value actually differs, so setting the same
                // value again raises no notification.
                if (_isOptimized != value)
                {
                    _isOptimized = value;
                    RaiseViewModelPropertyChanged(this.GetMemberName(p => p.IsOptimized));
                }
            }
        }
        #endregion Property

        #region Constructos
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphBindingViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        public GraphBindingViewModel(Binding model, IViewFrame frame)
            : base(model, frame)
        {
            // The initial IsOptimized state comes from the source element's Position.Auto. A
            // source that is not an Element leaves it false.
            var sourceElement = model.Source as Element;
            if (sourceElement != null)
            {
                IsOptimized = sourceElement.Position.Auto;
            }
        }
        #endregion Constructos


        #region OnModelPropertyChanged
        /// <summary>
        /// Handles the PropertyChanged event of the model control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == this.GetMemberName(p => p.Destination) || e.PropertyName == this.GetMemberName(p => p.Source))
            {
                // The view model is unregistered before Rebind so the graph rebuilds it from the
                // new Source or Destination; the second argument is false in both rebuild paths.
                EditorContext.Graph.Factories.UnregisterBindingViewModel(this, false);
                EditorContext.Graph.Rebind(this);
            }

            // A type change takes the same unregister-and-rebind path as an end change, but with
            // IsConverting held true for its duration so code reached during the rebuild can tell
            // a conversion from a fresh binding. IsConverting is reset only if Rebind returns
            // normally.
            if (e.PropertyName == "BindingType")
            {
                IsConverting = true;
                EditorContext.Graph.Factories.UnregisterBindingViewModel(this, false);
                EditorContext.Graph.Rebind(this);
                IsConverting = false;
            }

            // The base handler runs after any rebuild, so it sees the state Rebind left behind.
            base.OnModelPropertyChanged(sender, e);
        }
        #endregion OnModelPropertyChanged

        #region UpdateConnectorsForSourceAndTarget
        /// <summary>
        /// Updates the connectors for source and target.
        /// </summary>
        /// <param name="bindingSourcePortViewModel">The binding source view model.</param>
        /// <param name="bindingTargetPortViewModel">The binding target view model.</param>
        public void UpdateConnectorsForSourceAndTarget(IPortContainer bindingSourcePortViewModel, IPortContainer bindingTargetPortViewModel)
        {
            var sourceFullPath = string.Empty;
            var targetFullPath = string.Empty;
            dynamic sourceViewModel;
            sourceFullPath = GetViewModelDetails(bindingSourcePortViewModel, out sourceViewModel);

            dynamic targetViewModel;
            targetFullPath = GetViewModelDetails(bindingTargetPortViewModel, out targetViewModel);

            // The bare identifiers from GetViewModelDetails become the last segment of each
            // container's full identifier. When the container is not a ViewModelBase, the path is
            // empty.
            targetFullPath = GetFullPath(bindingTargetPortViewModel as ViewModelBase, targetFullPath);
            sourceFullPath = GetFullPath(bindingSourcePortViewModel as ViewModelBase, sourceFullPath);

            var sourceGraphItemViewModel = bindingSourcePortViewModel;
            var targetGraphItemViewModel = bindingTargetPortViewModel;

            if (sourceViewModel != null)
            {
                // Both calls pass the target path first and the source path second, which
                // AddConnector receives as sourceFullPath and destinationFullPath in that order.
                // Only the isDestination flag differs between the two calls.
                var connector = AddConnector(sourceGraphItemViewModel, targetFullPath, sourceFullPath, false);
                if (connector != null)
                {
                    connector.SourceGraphItemViewModel = sourceGraphItemViewModel;
                    connector.DestinationGraphItemViewModel = targetGraphItemViewModel;
                }
            }

            if (targetViewModel != null)
            {
                var connector = AddConnector(targetGraphItemViewModel, targetFullPath, sourceFullPath, true);
                if (connector != null)
                {
                    connector.SourceGraphItemViewModel = sourceGraphItemViewModel;
                    connector.DestinationGraphItemViewModel = targetGraphItemViewModel;
                }
            }
        }

        /// <summary>
        /// Adds the connector.
        /// </summary>
        /// <param name="memberViewModel">The source member.</param>
        /// <param name="sourceFullPath">The source full path.</param>
        /// <param name="destinationFullPath">The destination full path.</param>
        /// <param name="isDestination">if set to <c>true</c> [is destination].</param>
        /// <returns>Graph Connector View Model.</returns>
        private GraphConnectorViewModel AddConnector(dynamic memberViewModel, string sourceFullPath, string destinationFullPath, bool isDestination)
        {
            var bindingViewModel = this;
            GraphConnectorGroupViewModel sourceMemberViewModel = null;
            // The group side is chosen by reference equality with SourceViewModel. A member that
            // is not the source gets its left group, created as Output; the source member gets its
            // right group, created as Input. Either group is created on first use and stored back
            // on the member, so later connectors reuse it.
            if (SourceViewModel != memberViewModel)
            {
                dynamic leftConnectorGroup = memberViewModel.LeftConnectorGroup;
                if (leftConnectorGroup == null)
                {
                    leftConnectorGroup = memberViewModel.LeftConnectorGroup = new GraphConnectorGroupViewModel(bindingViewModel.Binding, bindingViewModel.Frame, PortDirection.Output);
                }

                sourceMemberViewModel = leftConnectorGroup;
            }
            else
            {
                dynamic rightConnectorGroup = memberViewModel.RightConnectorGroup;
                if (rightConnectorGroup == null)
                {
                    rightConnectorGroup = memberViewModel.RightConnectorGroup = new GraphConnectorGroupViewModel(bindingViewModel.Binding, bindingViewModel.Frame, PortDirection.Input);
                }

                sourceMemberViewModel = rightConnectorGroup;
            }

            GraphConnectorViewModel connectorBinding = null;

            // A destination connector is matched by DestinationFullPath and a source connector by
            // SourceFullPath. Any match is removed before the new one is added, so repeating the
            // update for the same path replaces the connector instead of duplicating it.
            if (isDestination)
            {
                if (sourceMemberViewModel != null)
                    connectorBinding =
                        sourceMemberViewModel.ConnectorGroupBindings.FirstOrDefault(
                            x => x.DestinationFullPath == destinationFullPath);
            }
            else
            {
                if (sourceMemberViewModel != null)
                    connectorBinding =
                        sourceMemberViewModel.ConnectorGroupBindings.FirstOrDefault(
                            x => x.SourceFullPath == sourceFullPath);
            }

            if (connectorBinding != null)
            {
                sourceMemberViewModel.RemoveConnectorBinding(connectorBinding);
            }

            // sourceMemberViewModel is never null at this point, because one of the two branches
            // above always assigns a group.
            connectorBinding = new GraphConnectorViewModel(bindingViewModel.Binding, bindingViewModel.Frame, bindingViewModel, sourceMemberViewModel)
            {
                IsDestinationConnector = isDestination,
                SourceFullPath = sourceFullPath,
                DestinationFullPath = destinationFullPath
            };
            sourceMemberViewModel.AddConnectorBinding(connectorBinding);
            return connectorBinding;
        }

        /// <summary>
        /// Gets the detail view model.
        /// </summary>
        /// <param name="PortViewModel">The port view model.</param>
        /// <param name="MemberViewModel">The resolved member view model.</param>
        /// <returns>The identifier of the member view model.</returns>
        private string GetViewModelDetails(IPortContainer PortViewModel, out dynamic MemberViewModel)
        {
            var fullPath = string.Empty;

            // The last branch casts without a type check, so a container that is not a
            // GraphLinkElementViewModel leaves MemberViewModel null. Reading Identifier through
            // that null dynamic then throws.
            if (PortViewModel is GraphMemberViewModel)
            {
                MemberViewModel = PortViewModel as GraphMemberViewModel;
                fullPath = MemberViewModel.Identifier;
            }
            else if (PortViewModel is GraphExtendedPortViewModel)
            {
                MemberViewModel = PortViewModel as GraphExtendedPortViewModel;
                fullPath = MemberViewModel.Identifier;
            }
            else
            {
                MemberViewModel = PortViewModel as GraphLinkElementViewModel;
                fullPath = MemberViewModel.Identifier;
            }

            return fullPath;
        }

        /// <summary>
        /// Gets the full path.
        /// </summary>
        /// <param name="viewModel">The graph mamber view model.</param>
        /// <param name="identifier">The identifier.</param>
        /// <returns></returns>
        private string GetFullPath(ViewModelBase viewModel, string identifier)
        {
            var sourcePath = string.Empty;
            if (viewModel == null)
            {
                sourcePath = string.Empty;
            }
            else
            {
                var model = viewModel.Model;
                var fullIdentifier = Helper.GetFullIdentifier(model, (IIdentifiable)model);
                // The segment after the last backslash is replaced with the identifier when they
                // differ. For example, "A\B\old" with identifier "new" becomes "A\B\new". A path
                // with no backslash, or with one only at index 0, is kept unchanged.
                var lastIndex = fullIdentifier.LastIndexOf("\\");
                if (lastIndex > 0 && fullIdentifier.Substring(lastIndex + 1) != identifier)
                    fullIdentifier = string.Format("{0}{1}", fullIdentifier.Substring(0, lastIndex + 1), identifier);
                sourcePath = fullIdentifier;
            }
            return sourcePath;
        }
        #endregion UpdateConnectorsForSourceAndTarget

        #region MoveBinding
        /// <summary>
        /// Moves the binding.
        /// </summary>
        /// <param name="destinationViewModel">The destination view model.</param>
        public void MoveBinding(object destinationViewModel)
        {
            // Only a drop onto a GraphMemberViewModel moves the binding; any other target is
            // ignored.
            if (destinationViewModel is GraphMemberViewModel)
            {
                var sourceMemberButton = (Model as Binding)?.Source as Nested;
                var sourceMember = (destinationViewModel as GraphMemberViewModel).Model as Nested;
                if (sourceMemberButton != null && sourceMember != null)
                {
                    // Dropping onto the member the binding already starts from does nothing. The
                    // check compares the member's identifier and its owner's identifier, so
                    // same-named members under different owners still count as a move.
                    if (sourceMemberButton.Identifier == sourceMember.Identifier && sourceMemberButton.Owner.Identifier == sourceMember.Owner.Identifier)
                    {
                        return;
                    }
                }

                var memberViewModel = (destinationViewModel as GraphMemberViewModel).Model;
                // The move runs as an UpdateBinding command with the single new member as the
                // destination list. Selection is cleared only once the command reports success.
                Context.Execute(new UpdateBinding()
                {
                    Binding = Model as Binding,
                    Destination = new List<IBindable>()
                    {
                        memberViewModel as IBindable
                    }
                }, OnUpdateBinding);
            }
        }

        /// <summary>
        /// Called when [update binding].
        /// </summary>
        /// <param name="invocation">The invocation.</param>
        /// <param name="args">The arguments.</param>
        private void OnUpdateBinding(CommandInvocation invocation, object[] args)
        {
            if (invocation.Result.IsSuccess)
            {
                // The null-conditional chain makes a missing context, graph, binder or editor skip
                // the clearing instead of throwing.
                EditorContext?.Graph?.Binder?.UnselectAllGraphItems();
                EditorContext?.Editor?.ClearGraphBindingSelections();
            }
        }
        #endregion MoveBinding
    }
    #endregion GraphBindingViewModel
}
