using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Utilities;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor
{
	/// <summary>
	/// BaseItemViewModel provides common properties and functionalities for ViewModels representing an instance item
	/// </summary>
	public class BaseItemViewModel : InteractiveViewModelBase
	{
		#region Private variables

		private bool isloadChildParameters;
		private bool isselected;
		private bool isallChildParameterRead;
		private bool ischildParametersLoaded;
		private SuspendableObservableCollection<ParameterViewModel> innerParameters;
		private ObservableCollection<ParameterViewModel> allChildParameters;

		#endregion

		#region Constructors

		/// <summary>
		/// Constructor of BaseItemViewModel, initializes the object
		/// </summary>
		/// <param name="model">The Instance model</param>
		public BaseItemViewModel(BaseEntity model, BaseItemViewModel parentViewModel, IViewFrame view): base(model, view)
        {
			this.ParentItemViewModel = parentViewModel;
			this.Elements = new ObservableCollection<ElementViewModel>();			
        }

		#endregion

		#region Public Properties

		/// <summary>
		/// The Parent of this ViewModel
		/// </summary>
		public InteractiveViewModelBase ParentItemViewModel { get; private set; }
		/// <summary>
		/// Identifier of the item
		/// </summary>
		public virtual string Identifier { get; protected set; }
		/// <summary>
		/// Description of the item
		/// </summary>
		public virtual string Description { get; protected set; }

		/// <summary>
		/// IsSelected property to find if the item is Selected.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return this.isselected;
			}
			set
			{
				this.isselected = value;
				RaiseViewModelPropertyChanged(() => IsSelected);
			}
		}

		/// <summary>
		/// Child elements of the instance if any
		/// </summary>
		public ObservableCollection<ElementViewModel> Elements { get; private set; }

        /// <summary>
        /// Parameters under this ViewModel
         /// </summary>
        public SuspendableObservableCollection<ParameterViewModel> Parameters
		{
			get
			{
				// Parameters is created lazily: while innerParameters is null, each read calls
				// LoadParameters, which in this base class returns null, so a derived class must
				// call InitializeInnerParameters or override LoadParameters.
				return this.innerParameters ?? this.LoadParameters();
			}
		}

		public SuspendableObservableCollection<ParameterViewModel> InnerParameters
		{
			get { return innerParameters; }
			private set { innerParameters = value; }
		}

		#endregion

		#region Load Parameters


		protected virtual SuspendableObservableCollection<ParameterViewModel> LoadParameters()
		{
			return null;
		}

		/// <summary>
		/// This specifies whether child parameters need to be loaded or not.
        /// This property gets set when a parent tab is selected and all the child tabs are updated depending on whether they are supposed to load the child parameters or not.
		/// </summary>
		public bool LoadChildParameters
		{
			get
			{
				return isloadChildParameters;
			}
			set
			{
				this.isloadChildParameters = value;

				if (this.isloadChildParameters)
				{
					// Child parameters are gathered only for the selected item, so unselected tabs
					// never walk their element tree.
					if (!this.ischildParametersLoaded && this.IsSelected)
					{
						// The recursive walk runs once per view model; later reloads reuse the
						// cached allChildParameters list.
						if (!isallChildParameterRead)
						{
							SuspendableObservableCollection<ParameterViewModel> allParameters = new SuspendableObservableCollection<ParameterViewModel>();
							GetAllChildParameters(ref allParameters);
							this.allChildParameters = allParameters;

							isallChildParameterRead = true;
						}

						// Each child parameter gets a handler here, and UnLoadChildParameters
						// removes it, so toggling the flag does not stack duplicate handlers.
						foreach (ParameterViewModel item in this.allChildParameters)
						{
							this.Parameters.Add(item);
							item.PropertyChanged += OnParameterPropertyChanged;
						}
						this.ischildParametersLoaded = true;
					}
				}
				else
				{
					// Unloading only happens after a load, so allChildParameters is never null
					// when RemoveRange uses it.
					if (this.ischildParametersLoaded)
					{
						UnLoadChildParameters();
						this.ischildParametersLoaded = false;
					}
				}
			}
		}

		private void OnParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			ParameterViewModel changedParameter = (ParameterViewModel)sender;
			if (e.PropertyName == ViewModelHelpers.GetPropertyName<bool>(() => changedParameter.IsDefaultValueModified))
			{
				// The reorder runs only while the Modified filter is selected; Frame.Content must
				// be a FrameViewModel or the cast throws.
				if (((FrameViewModel)this.Frame.Content).FilterItems.Any(item => item.IsSelected && item.FilterItem == ParameterFilterItem.Modified))
				{
					// With notifications suspended, the remove and re-insert at the same index
					// show up as a single refresh, which makes the filtered view re-evaluate the
					// row without moving it.
					this.Parameters.SuspendNotification();
					int position = this.Parameters.IndexOf(changedParameter);
					this.Parameters.Remove(changedParameter);
					this.Parameters.Insert(position, changedParameter);
					this.Parameters.ResumeNotification();
				}
			}
		}

		/// <summary>
		/// Removes child parameters from the collection, also unsubscribing the event handler
		/// </summary>
		private void UnLoadChildParameters()
		{
			// Handlers are detached from every item in Parameters, which covers both own and child
			// parameters.
			foreach (ParameterViewModel item in this.Parameters)
			{
				item.PropertyChanged -= OnParameterPropertyChanged;
			}

			// Only the child parameters are removed; the item's own parameters stay in the
			// collection.
			this.Parameters.RemoveRange(allChildParameters);
		}

		/// <summary>
		/// This method retuns all the parameters, including child parameters, that need to be loaded
		/// </summary>		
		private void GetAllChildParameters(ref SuspendableObservableCollection<ParameterViewModel> result)
		{
			GetChildParameters(this, ref result);
		}

		/// <summary>
		/// This method recursively gets the parameters to be loaded from child viewmodels (children of this instance, children of children and so on.)
		/// </summary>
		/// <param name="viewModel"></param>
		/// <param name="result"></param>
		private void GetChildParameters(BaseItemViewModel viewModel, ref SuspendableObservableCollection<ParameterViewModel> result)
		{
			// The recursion is depth-first: each element's parameters come before those of its
			// nested elements.
			if (viewModel.Elements != null)
			{
				foreach (ElementViewModel element in viewModel.Elements)
				{
					result.AddRange(element.Parameters);
					GetChildParameters(element, ref result);
				}
			}
		}

		#endregion

		/// <summary>
		/// Initializes the inner parameters collection
		/// </summary>
		protected void InitializeInnerParameters()
		{
			this.InnerParameters = new SuspendableObservableCollection<ParameterViewModel>();
		}

		/// <summary>
		/// Cleans up event handlers on clean up of this ViewModel
		/// </summary>
		protected override void CleanUpmanagedResources()
		{
			// InnerParameters is read instead of Parameters so that cleanup never triggers a lazy
			// load.
			if (this.InnerParameters != null)
			{
				foreach (ParameterViewModel item in this.InnerParameters)
				{
					item.PropertyChanged -= OnParameterPropertyChanged;
				}
			}
			base.CleanUpmanagedResources();
		}
	}
}
