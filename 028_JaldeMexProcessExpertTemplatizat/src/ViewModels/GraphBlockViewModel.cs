namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Components;
    using ClientEssentials.UIFramework;
    using CommonResources.Enums;
    using Resources.Base;
    using Templatization;
    using Utilities;
    using Utilities.MVVM;
    using System;
using System.Collections.Specialized;
    using System.Linq;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// This class is the viewmodel for a <see cref="Block"/>
    /// </summary>
    public abstract class GraphBlockViewModel : GraphElementViewModel, IGraphicalBlock, JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts.IOptimizedBindingElement, JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts.IOptimizedBindingObject, IGraphCollectable, JaldeMex.ProcessExpert.CanvasFoundation.Interfaces.ISimplifiableViewModel, JaldeMex.ProcessExpert.ClientEssentials.UIFramework.IStandardFilteringHandler
    {
        #region Private members

        /// <summary>
        /// Holds the compartment that was last flagged IsLast, so that flag can be cleared before
        /// another compartment is marked.
        /// </summary>
        private GraphCompartmentViewModel lastCompartmentViewModel;
        /// <summary>
        /// Stays false until the collection adapter exists. UpdateLastCompartment does nothing
        /// before then, because Collect reads the adapter.
        /// </summary>
        private bool initializedMembers;
        #endregion Private members

        #region Properties

        /// <summary>
        /// gets the current <see cref="Block"/>
        /// </summary>
        public new Block Model
        {
            get
            {
                return (Block)base.Model;
            }
        }

        /// <summary>
        /// gets a flag that returns whether the block is filtered by selected or not
        /// </summary>
        public bool IsSelectedFiltered
        {
            get
            {
                return this.Model.IsSelectedFiltered;
            }
        }
        
        /// <summary>
        /// gets a flag that returns whether the block is filtered by unbound
        /// </summary>
        public bool IsUnboundFiltered
        {
            get
            {
                return this.Model.IsUnboundFiltered;
            }
        }
        
        /// <summary>
        /// gets a flag that returns whether the block is filtered by deferred
        /// </summary>
        public bool IsDeferredFiltered
        {
            get
            {
                return this.Model.IsDeferredFiltered;
            }
        }
        
        /// <summary>
        /// gets a flag that returns whether the block is filtered or not
        /// </summary>
        public bool IsFiltered
        {
            get
            {
                // True when any one of the three model filters is on. OnModelPropertyChanged
                // raises the change for this property, because it has no setter of its own.
                return this.IsSelectedFiltered || this.IsUnboundFiltered || this.IsDeferredFiltered;
            }
        }

        private Components.GraphCollectionBlockAdapter collectionAdapter;

        /// <summary>
        /// gets or sets the collection adapter.
        /// </summary>
        [RaisePropertyChanged]
        public Components.GraphCollectionBlockAdapter CollectionAdapter
        {
            get
            {
                return this.collectionAdapter;
            }

            set
            {
                if (this.collectionAdapter != value)
                {
                    this.collectionAdapter = value;
                    this.RaiseViewModelPropertyChanged("CollectionAdapter");
                }
            }
        }

        private bool showHeaderOnly;

        /// <summary>
        /// gets or sets a value to show the block in "Collapse" mode (header only)
        /// </summary>
        [RaisePropertyChanged]
        public bool ShowHeaderOnly
        {
            get
            {
                return this.showHeaderOnly;
            }

            set
            {
                if (this.showHeaderOnly != value)
                {
                    this.showHeaderOnly = value;
                    this.RaiseViewModelPropertyChanged("ShowHeaderOnly");
                }
            }
        }

        /// <summary>
        /// gets the display information
        /// </summary>
        public override string DisplayInformation
        {
            get
            {
                // The initial value is always overwritten by one of the two branches below.
                var resultDisplayInfo = string.Empty;

                // With no design name, the base text is used. Otherwise the result is "Identifier
                // (DesignName)", e.g. "B1 (Pump)", formatted with the current culture.
                if (string.IsNullOrWhiteSpace(this.GraphicDesign.Name))
                {
                    resultDisplayInfo = base.DisplayInformation;
                }
                else
                {
                    resultDisplayInfo = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0} ({1})", this.Identifier, this.GraphicDesign.Name);
                }

                return resultDisplayInfo;
            }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphBlockViewModel" /> class.
        /// </summary>
        /// <param name="model">The base model.</param>
        /// <param name="frame">The View frame.</param>
        protected GraphBlockViewModel(Block model, IViewFrame frame) : base(model, frame)
        {
            // Runs from the base-class constructor path, before any derived constructor body. An
            // override therefore sees derived fields that are not yet assigned.
            this.InitializeMembers();
        }

        #endregion Constructor

        #region Initialization

        /// <summary>
        /// Initializes the members.
        /// </summary>
        protected virtual void InitializeMembers()
        {
            // The adapter builds member view models from Model.Members. GetViewModelArguments and
            // CollectionViewModelGenerated are passed as callbacks so each generated child
            // receives this block.
            this.CollectionAdapter = new GraphCollectionBlockAdapter(this.Frame, (INotifyCollectionChanged)this.Model.Members, this.GetViewModelArguments, this.CollectionViewModelGenerated);
            // Set before UpdateLastCompartment so that the guard in that method lets the first
            // pass run.
            this.initializedMembers = true;
            // Marks the compartment of the last member once the member view models exist.
            this.UpdateLastCompartment();
        }

        #endregion Initialization

        #region Methods

        /// <summary>
        /// Gets the arguments passed to the generated view models.
        /// </summary>
        /// <param name="sender">original sender.</param>
        /// <returns>The view model arguments.</returns>
        protected object GetViewModelArguments(object sender)
        {
            // Returns the same block twice. Each generated member view model receives this block
            // in both argument slots.
            return new GraphBlockViewModel[] { this, this };
        }

        /// <summary>
        /// This is the callback of the view model generation.
        /// </summary>
        /// <param name="sender">original sender.</param>
        /// <param name="e">New instance of ViewModelGeneratedEventArgs</param>
        protected virtual void CollectionViewModelGenerated(ObservableViewModelBase sender, ViewModelGeneratedEventArgs e)
        {
        }

        /// <summary>
        /// Raises the children property changed.
        /// </summary>
        /// <param name="property">The property.</param>
        public void RaiseChildrenPropertyChanged(string property)
        {
            // Each item is cast to GraphObject. An item of any other type throws
            // InvalidCastException.
            foreach (GraphObject item in this.CollectionAdapter.Collection)
            {
                item.RaiseViewModelPropertyChanged(property);
            }
        }

        /// <summary>
        /// Update the last compartment
        /// </summary>
        public void UpdateLastCompartment()
        {
            if (this.initializedMembers)
            {
                // Clears the old flag first, so at most one compartment has IsLast set after an
                // update.
                if (this.lastCompartmentViewModel != null)
                {
                    this.lastCompartmentViewModel.IsLast = false;
                }

                // Uses the last member in collection order. With no members, or when the last
                // member's parent is not a compartment, no compartment stays flagged.
                var lastMember = this.Collect<GraphMemberViewModel>().LastOrDefault();
                var lastCompartmentViewModel = lastMember == null ? null : lastMember.GraphParent as GraphCompartmentViewModel;
                if (lastCompartmentViewModel != null)
                {
                    this.lastCompartmentViewModel = lastCompartmentViewModel;
                    this.lastCompartmentViewModel.IsLast = true;
                }
            }
        }

        /// <summary>
        /// determines whether the block can optimized bindings or not
        /// </summary>
        /// <returns>A value indicating if bindings can be optimized.</returns>
        public bool CanOptimizeBindings()
        {
            // False for an empty collection. True as soon as any auto-bounded member can optimize.
            return this.CollectionAdapter.Collection.Collect<IAutoBoundedMember>().Any(b => b.CanOptimizeBindings());
        }

        /// <summary>
        /// collects all Tm viewmodels from the collection
        /// </summary>
        /// <typeparam name="TM">typeof member viewmodel</typeparam>
        /// <returns>an enumerable of TM</returns>
        public IEnumerable<TM> Collect<TM>()
        {
            return this.CollectionAdapter.Collection.Collect<TM>();
        }

        /// <summary>
        /// Cleans up managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Drops the compartment reference and disposes the adapter before base cleanup, so
            // that no generated children stay alive after this block is cleaned up.
            this.lastCompartmentViewModel = null;
            this.CollectionAdapter.Dispose();
            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Called when [model property changed].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the three filter flags trigger this handling. Other property names go straight
            // to the base handler.
            if (e.PropertyName == Strings.SelectedFilteredProperty ||
                e.PropertyName == Strings.UnboundFilteredProperty ||
                e.PropertyName == Strings.DeferredFilteredProperty)
            {
                // Handlers are notified first. The binder's show/hide of unchecked unbound
                // elements runs only when at least one handler is subscribed.
                if (this.IsFilteredChanged != null)
                {
                    this.IsFilteredChanged(this, new GraphBlockViewModelIsFilteredEventArgs());
                    this.Context.Graph.Binder.ShowHideUncheckedUnbound(this);
                }
                    
                // Raised whether or not anyone listens to IsFilteredChanged, because IsFiltered is
                // derived from the three flags.
                this.RaiseViewModelPropertyChanged("IsFiltered");
            }
            
            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// Event that is generated by children block that allows to change the visibility of unchecked elements
        /// </summary>
        public event GraphBlockViewModelIsFilteredEventHandler IsFilteredChanged;

        #region Filter

        private bool filterPopupExpandChecked;

        /// <summary>
        /// Gets or sets a value indicating if filter popup is to be expanded or collpased.
        /// </summary>
        public bool FilterPopupExpandChecked
        {
            get
            {
                return this.filterPopupExpandChecked;
            }

            set
            {
                // Raises the change on every assignment, even when the value is unchanged, so the
                // popup is told again each time the command sets it to true.
                this.filterPopupExpandChecked = value;
                this.RaiseViewModelPropertyChanged("FilterPopupExpandChecked");
            }
        }

        /// <summary>
        /// Gets the intermediate filter handler -- helps in connection
        /// with the xaml.
        /// </summary>
        public IStandardFilteringHandler FilterHandlerDataContext
        {
            get
            {
                return this;
            }
        }

        RelayCommand _showFilterCommand;
        public System.Windows.Input.ICommand ShowFilterCommand
        {
            get
            {
                if (_showFilterCommand == null)
                {
                    // Created lazily on first read and reused after that.
                    _showFilterCommand = new RelayCommand(() =>
                    {
                        this.FilterPopupExpandChecked = true;
                    });
                }

                return _showFilterCommand;
            }
        }

        /// <summary>
        /// Gets the distinct filter values.
        /// </summary>
        /// <returns>The distinct filter values.</returns>
        public IList<Tuple<string, bool>> GetDistinctFilterValues()
        {
            // Each tuple holds a filter label and its current state. Filter dispatches on these
            // labels in the incoming list.
            return new List<Tuple<string, bool>>
            {
                new Tuple<string, bool>(Strings.HideDeferred, IsDeferredFiltered),
                new Tuple<string, bool>(Strings.HideSelected, IsSelectedFiltered),
                new Tuple<string, bool>(Strings.HideUnbound, IsUnboundFiltered)
            };
        }

        /// <summary>
        /// Filters by the supplied filter values.
        /// </summary>
        /// <param name="filters">The filter values.</param>
        public void Filter(List<Tuple<string, bool>> filters)
        {
            foreach (var tuple in filters)
            {
                // Matches literal label texts. Any tuple whose label is not one of these three is
                // ignored.
                switch (tuple.Item1)
                {
                    case "Hide Deferred":
                        // A command runs only when the requested state differs from the current
                        // one, so repeating the same request changes nothing. The current state is
                        // passed as Filtered.
                        if (tuple.Item2 != this.IsDeferredFiltered)
                        {
                            this.CreateCommandAndExecute(Strings.DeferredFilteredProperty, this.IsDeferredFiltered);
                        }

                        break;
                    case "Hide Unchecked":
                        if (tuple.Item2 != this.IsSelectedFiltered)
                        {
                            this.CreateCommandAndExecute(Strings.SelectedFilteredProperty, this.IsSelectedFiltered);
                        }

                        break;
                    case "Hide Unbound":
                        if (tuple.Item2 != this.IsUnboundFiltered)
                        {
                            this.CreateCommandAndExecute(Strings.UnboundFilteredProperty, this.IsUnboundFiltered);
                        }

                        break;
                    default:
                        // no filter to apply
                        break;
                }
            }
        }

        private void CreateCommandAndExecute(string filterProperty, bool isFiltered)
        {
            // Uses the command object instead of setting the model directly. The change then
            // reaches the model through the command, and the model's property change comes back
            // through OnModelPropertyChanged.
            var createCmd = new TemplatizationWorkArea.Commands.Editor.GraphBlockFilterCommand
            {
                Target = this,
                FilterProperty = filterProperty,
                Filtered = isFiltered
            };

            // Initialize must run before Execute.
            createCmd.Initialize();
            createCmd.Execute();
        }

        #endregion Filter

        #endregion Methods
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels {
	/// <summary>
	/// Represents a dummy binding between two endpoints.
	/// </summary>
	public class GraphDummyBindingViewModel : GraphObject, IGraphBinding
	{
		/// <summary>
		/// Gets the source endpoint.
		/// </summary>
		public object Source { get; internal set; }

		/// <summary>
		/// This property is not set by the constructor. It stays null until assigned.
		/// </summary>
		public JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.IPortContainer SourceViewModel { get; set; }

		/// <summary>
		/// Gets the destination endpoint.
		/// </summary>
		public object Destination { get; internal set; }

		public JaldeMex.ProcessExpert.CanvasFoundation.Core.Port.IPortContainer DestinationViewModel { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="GraphDummyBindingViewModel" /> class.
		/// </summary>
		/// <param name="source">The source.</param>
		/// <param name="destination">The destination.</param>
		/// <param name="frame">The frame.</param>
		public GraphDummyBindingViewModel(object source, object destination, JaldeMex.ProcessExpert.ClientEssentials.UIFramework.IViewFrame frame)
			: base(null, frame)
		{
			// The dummy has no model; null is passed to the base. It is identified only by its two
			// endpoints.
			this.Source = source;
			this.Destination = destination;
		}

		/// <summary>
		/// Determines whether this instance is dummy of the specified instance.
		/// </summary>
		/// <param name="binding">The binding.</param>
		/// <returns>
		/// <c>True</c> if this instance is a dummy of the viewmodel type; <c>false</c> otherwise.
		/// </returns>
		public bool IsDummyOf(GraphBindingViewModel binding)
		{
			// Matches in either direction, so A to B is a dummy of both A to B and B to A. The
			// binding's Source and Destination must be non-null, or Equals throws.
			return binding != null && ((binding.Source.Equals(this.Source) && binding.Destination.Equals(this.Destination)) ||
					((binding.Destination.Equals(this.Source) && binding.Source.Equals(this.Destination))));
		}

		/// <summary>
		/// Determines whether this instance is dummy of the specified model.
		/// </summary>
		/// <param name="binding">The binding.</param>
		/// <returns>
		/// <c>True</c> if this instance is a dummy of the model type; <c>false</c> otherwise.
		/// </returns>
		public bool IsDummyOf(Templatization.Binding binding)
		{
			// The same symmetric endpoint match as the view-model overload, applied to the model
			// binding.
			return binding != null && ((binding.Source.Equals(this.Source) && binding.Destination.Equals(this.Destination)) ||
					((binding.Destination.Equals(this.Source) && binding.Source.Equals(this.Destination))));
		}
	}
}
