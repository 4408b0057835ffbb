/*
 * Abstract view model for complex members. A collection adapter builds its child view models from
 * the model's Members collection, and each child receives the owning graph block and this view
 * model as arguments. The expanded state is kept in step both ways: setting IsVmExpanded drives
 * the graph binder and the model, and model IsExpanded changes flow back into IsVmExpanded.
 * Visibility and Collect both read the adapter's child collection.
 */
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public abstract class GraphComplexViewModel : GraphMemberViewModel, IGraphCollectable
    {
        private bool _isVmExpanded;
        private GraphCollectionAdapter _collectionAdapter;

        public new Complex Model
        {
            get
            {
                return (Complex)base.Model;
            }
        }

        [RaisePropertyChanged]
        public GraphCollectionAdapter CollectionAdapter
        {
            get
            {
                return _collectionAdapter;
            }
            private set
            {
                if (_collectionAdapter != value)
                {
                    _collectionAdapter = value;
                    RaiseViewModelPropertyChanged("CollectionAdapter");
                }
            }
        }

        public override bool IsVisible
        {
            get
            {
                var isVisible = base.IsVisible;

                // When children are present, visibility is decided by them alone and the base
                // value is ignored.
                if (CollectionAdapter.Collection != null && CollectionAdapter.Collection.Any())
                {
                    isVisible = !AllChildrenCollapsed();
                }

                return isVisible;
            }
        }

        public bool IsVmExpanded
        {
            get
            {
                return _isVmExpanded;
            }
            set
            {
                if (_isVmExpanded != value)
                {
                    _isVmExpanded = value;

                    RaiseViewModelPropertyChanged("IsVmExpanded");
                    ((YDefaultGraphBinder)Context.Graph.Binder).ExpandCollapse(GraphBlock, this);

                    // The model write is skipped when the model already matches, which ends the
                    // round trip with OnModelPropertyChanged. A model change sets this property,
                    // the setter finds the model equal, and it writes nothing back.
                    if (Model.IsExpanded != value)
                        Context.SetProperty(Model, "IsExpanded", value);
                }
            }
        }

        protected GraphComplexViewModel(Complex model, IViewFrame frame, IList<object> args)
            : base(model, frame, args)
        {
            // Must run first, because AllowFilter and IsVmExpanded below both read
            // CollectionAdapter.
            InitializeMembers();

            AllowFilter = !CollectionAdapter.Collection.Any();
            // The field starts false. A model that is already expanded runs the setter once and
            // calls ExpandCollapse without writing the model; a collapsed model changes nothing.
            IsVmExpanded = Model.IsExpanded;
        }

        protected override void InitializePorts()
        {
            RightPort = new PortOutputGroup(this);
            LeftPort = new PortInputGroup(this);
        }

        private void InitializeMembers()
        {
            CollectionAdapter = new GraphCollectionAdapter(Frame, (INotifyCollectionChanged)Model.Members, GetViewModelArguments, null);
        }

        /// <summary>
        /// Ignores the sender, so every child gets the owning graph block and this complex as
        /// arguments.
        /// </summary>
        private object GetViewModelArguments(object sender)
        {
            return new object[] { GraphBlock, this };
        }

        private bool AllChildrenCollapsed()
        {
            // Children that do not implement IVisibility are ignored. If none implement it, All on
            // the empty sequence is true and the complex counts as collapsed.
            return CollectionAdapter.Collection.OfType<IVisibility>().All(child => !child.IsVisible);
        }

        public void RaiseChildrenPropertyChanged(string property)
        {
            foreach (var child in CollectionAdapter.Collection)
            {
                child.RaiseViewModelPropertyChanged(property);
            }
        }

        /// <summary>
        /// Delegates to the recursive Collect extension, so matches inside nested collectable
        /// children are included.
        /// </summary>
        public IEnumerable<TM> Collect<TM>()
        {
            return CollectionAdapter.Collection.Collect<TM>();
        }

        protected override void CleanUpmanagedResources()
        {
            CollectionAdapter.Dispose();
            base.CleanUpmanagedResources();
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsExpanded" && _isVmExpanded != Model.IsExpanded)
                IsVmExpanded = Model.IsExpanded;

            base.OnModelPropertyChanged(sender, e);
        }
    }
}
