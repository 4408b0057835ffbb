/*
 * Wraps one interface link as a selectable, movable edge in the link editor. The constructor
 * stores the link and its two end interfaces and caches the frame's FrameViewModel. It also
 * subscribes to the link's property changes, so a binding-type change makes that frame view model
 * reload this edge; CleanUpmanagedResources removes the subscription. Commands builds the context
 * menu from the graph's current edge selection. MoveBinding runs a MoveLink command through the
 * frame's domain object service. When the command proceeds, it reports the old and new destination
 * instances to the frame and reloads the edge.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Input;
    using JaldeMex.ProcessExpert.Application.Commands;
    using JaldeMex.ProcessExpert.Application.Factories;
    using JaldeMex.ProcessExpert.Application.Modeling;
    using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Commands;
    using JaldeMex.ProcessExpert.BaseLib;
    using JaldeMex.ProcessExpert.BaseLib.ServiceLocation;
    using JaldeMex.ProcessExpert.CanvasFoundation.Interfaces;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Core.DataContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Instantiation;

    public class EdgeViewModel : BaseEdgeViewModel, IGraphicalSelection, IBindingMovable
    {
        #region Public Properties

        /// <summary>
        /// Plain auto-property: assigning it raises no change notification.
        /// </summary>
        public bool IsSelected { get; set; }

        /// <summary>
        /// Captured once at construction. It stays null if there is no frame or the frame's content
        /// is not a FrameViewModel, and then binding-type changes trigger no reload.
        /// </summary>
        private FrameViewModel parentFrameViewModel
        {
            get;
            set;
        }
        #endregion Public Properties

        #region Constructor

        public EdgeViewModel(IViewFrame window, InterfaceLink link, InterfaceViewModel sourceInterface, InterfaceViewModel destinationInterface)
            : base(window)
        {
            LinkModel = link;
            SourceInterface = sourceInterface;
            DestinationInterface = destinationInterface;

            // Frame property is initialized in the base class constructor
            if (Frame != null)
            {
                // The 'as' cast leaves the field null instead of throwing when the frame shows
                // some other content type.
                parentFrameViewModel = Frame.Content as FrameViewModel;
            }

            if (LinkModel != null)
            {
                // Subscribed only when a link is given; the unsubscribe in CleanUpmanagedResources
                // is guarded the same way, so the two stay paired.
                LinkModel.PropertyChanged += OnLinkModelPropertyChanged;
            }
        }

        private void OnLinkModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only InterfaceLinkBindingType changes trigger a reload; other link property changes
            // are ignored. The name is matched as a literal string, so renaming that property
            // silently stops the reload.
            if (e.PropertyName == "InterfaceLinkBindingType")
            {
                if (parentFrameViewModel != null)
                    parentFrameViewModel.ReloadEdgeOnUpdateBindingType(this);
            }
        }

        /// <summary>
        /// Detaches from the link before the base cleanup runs, so the link's event no longer keeps
        /// a reference to this edge.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            if (LinkModel != null)
            {
                LinkModel.PropertyChanged -= OnLinkModelPropertyChanged;
            }

            base.CleanUpmanagedResources();
        }

        #endregion Constructor

        #region Public Properties

        public InterfaceLink LinkModel { get; private set; }

        /// <summary>
        /// The commands depend on every selected edge on the graph, not on this edge alone. With
        /// several selected, the first view model anchors a selection-wide menu; with one, that
        /// view model's own commands are returned. With none, or when the frame content is not a
        /// FrameViewModel, the result is null.
        /// </summary>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                var frameViewModel = Frame.Content as FrameViewModel;

                if (frameViewModel != null)
                {
                    // OfType drops edge tags that are not IViewModel, so the counts below include
                    // only edges backed by a view model.
                    var models = frameViewModel.GraphBinder.BaseGraph.Selection.SelectedEdges.Select(item => item.Tag).OfType<IViewModel>().ToList();
                    if (models.Count > 1)
                    {
                        var viewModel = models.First();

                        var selectedModels = ObservableViewModelBase.SelectedModelToViewModelMap(models);
                        return Frame.DomainObjectService.GetContextMenuCommandsForSelection(viewModel.Model, viewModel, selectedModels, null);
                    }

                    if (models.Count == 1)
                    {
                        var viewModel = models.First();

                        return Frame.DomainObjectService.GetContextMenuCommands(viewModel.Model, viewModel, null, false);
                    }
                }

                return null;
            }
        }

        #endregion Public Properties

        #region IGraphicalSelection Members

        /// <summary>
        /// Does nothing; this edge does not react to graphical selection updates.
        /// </summary>
        public void UpdatedGraphicalSelection()
        {
        }

        #endregion IGraphicalSelection Members

        #region IBindingMovable Members
        public void MoveBinding(object destinationViewModel)
        {
            // cast the target viewmodel to Interface viewmodel
            var destinationInterfaceViewModel = destinationViewModel as InterfaceViewModel;

            // if destination object is a interface viewmodel, then only
            // allow further operations
            if (destinationInterfaceViewModel != null)
            {
                // The target instance is taken from the dropped interface's model, so the link is
                // moved to that interface and to the instance owning it in one command.
                var moveLinkArgs = new MoveLinkArgs
                {
                    DestinationInstance = destinationInterfaceViewModel.InterfaceModel.Instance,
                    DestinationInterface = destinationInterfaceViewModel.InterfaceModel,
                    Link = LinkModel,
                };

                // Read before the command executes, so the instance the link pointed to before the
                // move can still be reported afterwards.
                var previousDestinationInstance = LinkModel.DestinationInstance;

                // The refresh steps are in the ProceedWith continuation. They run once the command
                // result is available, not straight after ExecuteCommand returns.
                Frame.DomainObjectService.ExecuteCommand(new MoveLink { Arguments = moveLinkArgs })
                .ProceedWith(result =>
                {
                    // Both the link's destination instance, as read before the move, and the target
                    // instance are reported as changed, so both nodes can refresh.
                    UpdateParentViewModel(new List<Instance> { previousDestinationInstance, destinationInterfaceViewModel.InterfaceModel.Instance });
                    // Reloading the particular edge only with selection.
                    var frame = Frame.Content as FrameViewModel;
                    // Frame.Content is read again here instead of using the cached field; if it is
                    // not a FrameViewModel, the instances are still reported but the edge is not
                    // reloaded.
                    if (frame != null)
                    {
                        frame.ReloadEdgeOnMove(this, destinationInterfaceViewModel);
                        // Clear any stale selection on the graph.
                        frame.GraphBinder.UnselectAllGraphItems();
                    }
                });
            }
        }

        /// <summary>
        /// Forwards the changed instances to the frame view model cached at construction, not to
        /// the current Frame.Content.
        /// </summary>
        public void UpdateParentViewModel(List<Instance> instances)
        {
            parentFrameViewModel.OnLinkModified(instances);
        }
        #endregion
    }
}
