/*
 * Keeps a transform block's direction flag, FromBtoA, in step with how its members are bound. Each
 * member view model the block's collection generates gets a BindingsUpdated handler. When a
 * member's bindings change, the handler looks at its first binding and works out whether data
 * flows from port B to port A. When the flag changes, the block is marked dirty in the graph
 * binder and its port alignment is reversed. Cleanup detaches the handler from argument members
 * before the base cleanup runs.
 */
#pragma warning disable 1591

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using JaldeMex.ProcessExpert.CanvasFoundation.Viewer;
    using JaldeMex.ProcessExpert.ClientEssentials.Presentation;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
    using System.Linq;

    public class GraphTransformViewModel : GraphBlockViewModel, IDeletableViewModel
    {
        private bool fromBtoA;
        /// <summary>
        /// The setter raises the change notification only when the value actually differs.
        /// </summary>
        [RaisePropertyChanged]
        public bool FromBtoA
        {
            get
            {
                return this.fromBtoA;
            }

            set
            {
                if (this.fromBtoA != value)
                {
                    this.fromBtoA = value;
                    this.RaiseViewModelPropertyChanged("FromBtoA");
                }
            }
        }

        public GraphTransformViewModel(Transform model, IViewFrame frame) : base(model, frame)
        {
        }

        protected override void CollectionViewModelGenerated(ObservableViewModelBase sender, ViewModelGeneratedEventArgs e)
        {
            base.CollectionViewModelGenerated(sender, e);
            // Every generated child must be a GraphMemberViewModel, or this cast throws.
            var graphMemberViewModel = (GraphMemberViewModel)sender;
            graphMemberViewModel.BindingsUpdated += this.ChildBindingsUpdated;
        }

        private void ChildBindingsUpdated(IBindableObject sender, GraphBlockViewModelIsFilteredEventArgs e)
        {
            // If the sender has no bindings, the flag keeps its previous value, because all
            // updates happen inside the check below.
            var isFromBtoA = false;
            if (sender.HasBindings)
            {
                // Only the first binding decides direction. Its destination's block is the left
                // side and its source's block the right side.
                var graphBindingViewModel = sender.GetBindings().First();
                var leftBlock = ((GraphMemberViewModel)graphBindingViewModel.DestinationViewModel).GraphBlock;
                var rightBlock = ((GraphMemberViewModel)graphBindingViewModel.SourceViewModel).GraphBlock;
                // A binding between two transform blocks is ignored, so it leaves the flag
                // unchanged.
                if (!(leftBlock is GraphTransformViewModel && rightBlock is GraphTransformViewModel))
                {
                    // When an argument is the source, the destination block is treated as a port,
                    // and direction is B to A when that port is port A. For example, binding an
                    // argument into port A sets FromBtoA to true.
                    if (graphBindingViewModel.SourceViewModel is GraphArgumentViewModel)
                    {
                        var leftPort = (GraphPortViewModel)leftBlock;
                        if (leftPort != null && leftPort.IsPortA)
                        {
                            isFromBtoA = true;
                        }
                    }
                    else
                    {
                        // Otherwise the source block is the port, and direction is B to A when it
                        // is not port A.
                        var rightPort = (GraphPortViewModel)rightBlock;
                        if (rightPort != null && rightPort.IsPortA == false)
                        {
                            isFromBtoA = true;
                        }
                    }

                    if (this.FromBtoA != isFromBtoA)
                    {
                        this.FromBtoA = isFromBtoA;

                        // Marking the node dirty comes before reversing alignment, so the binder
                        // knows about the change before the layout flips.
                        this.Context.Graph.Binder.RegisterDirtyNode(this);
                        this.Context.Graph.Binder.ReversePortAlignment(this);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if any child that implements IBindableObject has bindings, and false for an
        /// empty collection.
        /// </summary>
        public bool HasBindings()
        {
            return CollectionAdapter.Collection.OfType<IBindableObject>().Any(m => m.HasBindings);
        }

        protected override void CleanUpmanagedResources()
        {
            // The children are copied to a list first, so unsubscribing does not iterate the live
            // collection.
            var items = CollectionAdapter.Collection.OfType<GraphArgumentViewModel>().ToList();
            items.ForEach(delegate(GraphArgumentViewModel e)
                {
                    e.BindingsUpdated -= this.ChildBindingsUpdated;
                });

            base.CleanUpmanagedResources();
        }
    }
}
