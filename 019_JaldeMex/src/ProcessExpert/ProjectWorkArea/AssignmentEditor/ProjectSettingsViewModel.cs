namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor
{
	using ClientEssentials.UIFramework;

	using Explorer;

	using Interfaces;

	using System.Windows.Input;

	using Collections;

	using Project;

	using Utilities.MVVM;
	using Utilities.TreeNode;

	#region AssignmentTreeItemViewModel 

	/// <summary>
	/// View model for a node of the project settings tree
	/// </summary>
	public class ProjectSettingsViewModel : InteractiveViewModelBase,IProjectSettingsViewModel
	{
		#region Fields

		private bool isExpanded; 

		#endregion Fields

		#region relay commands

		/// <summary>
		/// Gets Defining the command for MouseDoubleClick event
		/// </summary>
		public RelayCommand<MouseButtonEventArgs> MouseDoubleClickCommand { get; private set; }
		#endregion relay commands

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether the node is expanded
		/// </summary>
		[RaisePropertyChanged]
		public bool IsExpanded
		{
			get { return isExpanded; }
			set
			{
				if (isExpanded != value)
				{
					isExpanded = value;
					RaiseViewModelPropertyChanged("IsExpanded");
				}
			}
		}

		#endregion

		#region Fields
		private IObservableCollection<InteractiveViewModelBase> childTreeItems;
		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets or sets the child tree items of this node
		/// </summary>
		[RaisePropertyChanged]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK")]
		public IObservableCollection<InteractiveViewModelBase> ChildTreeItems
		{
			get
			{
				return childTreeItems;
			}

			set
			{
				if (childTreeItems != value)
				{
					childTreeItems = value;
					RaiseViewModelPropertyChanged("ChildTreeItems");
				}
			}
		}

		#endregion Properties

		/// <summary>
		/// Holds the category key; the dialog compares it against resource strings and literals to
		/// pick the page, so it must match one of those exactly or the node falls back to the
		/// general settings page.
		/// </summary>
		public string Identifier { get; set; }
	 #region Methods

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the ProjectSettingsViewModel
		/// </summary>
		/// <param name="model">The Model which is the representation of this settings node in the domain space.</param>
		/// <param name="frame">The ServiceLocator used for getting services from hosting frame.</param>
		public ProjectSettingsViewModel(object model, IViewFrame frame)
			: base(model, frame)
		{
			// Created here so callers can add children straight after construction; the dialog
			// constructor relies on this when it builds the tree.
			ChildTreeItems = new ObservableCollection<InteractiveViewModelBase>();
			MouseDoubleClickCommand = new RelayCommand<MouseButtonEventArgs>(MouseDoubleClickCommandHandler);
		}

		/// <summary>
		/// Double-click toggles expansion; going through IsExpanded raises the change notification
		/// only when the value actually flips.
		/// </summary>
		private void MouseDoubleClickCommandHandler(MouseButtonEventArgs eventArgs)
		{
			IsExpanded = !IsExpanded;
		}

		#endregion Constructors
		#endregion Methods

	}
	#endregion AssignmentTreeItemViewModel
}
