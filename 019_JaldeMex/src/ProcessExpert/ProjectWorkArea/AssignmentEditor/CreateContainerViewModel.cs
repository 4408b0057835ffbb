/*
 * Holds the state of a dialog that creates a container: the target Container, the candidate Paths,
 * the chosen SelectedPath, and flags that enable path selection and the create action. The
 * constructor keeps the project and frame, and also hands the project to the base as its model.
 * Each property setter raises a change notice only when the value differs, and contextual help
 * resolves to one fixed key.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor
{
	using ClientEssentials.UIFramework;
	using Explorer;
	using Project;
	using System.Collections.Generic;

	/// <summary>
	/// View model class for create container dialog.
	/// </summary>
	public class CreateContainerViewModel : ViewModelBase, IContextualHelpProvider
	{
		#region Private Fields

		private ProjectTreeItemViewModel selectedPath;
		private bool isPathSelectionEnabled;
		private bool canExecuteCreateContainer;
		private readonly IViewFrame frame;

		#endregion Private Fields

		#region Public Properties

		public Container Container { get; set; }

		[RaisePropertyChanged]
		public ProjectTreeItemViewModel SelectedPath
		{
			get
			{
				return selectedPath;
			}

			set
			{
				if (this.selectedPath != value)
				{
					this.selectedPath = value;
					RaiseViewModelPropertyChanged("SelectedPath");
				}
			}
		}

		[RaisePropertyChanged]
		public bool IsPathSelectionEnabled
		{
			get
			{
				return this.isPathSelectionEnabled;
			}

			set
			{
				if (this.isPathSelectionEnabled != value)
				{
					this.isPathSelectionEnabled = value;
					RaiseViewModelPropertyChanged("IsPathSelectionEnabled");
				}
			}
		}

		[RaisePropertyChanged]
		public bool CanExecuteCreateContainer
		{
			get
			{
				return canExecuteCreateContainer;
			}

			set
			{
				if (canExecuteCreateContainer != value)
				{
					canExecuteCreateContainer = value;
					RaiseViewModelPropertyChanged("CanExecuteCreateContainer");
				}
			}
		}

		public List<ProjectTreeItemViewModel> Paths { get; set; }
		public Project project { get; private set; } 
		#endregion Public Properties

		#region Constructor

		public CreateContainerViewModel(Project project,IViewFrame frame)
			: base(project, frame)
		{
			// The create action starts enabled. Because the field starts false, this assignment
			// raises a change notice.
			this.CanExecuteCreateContainer = true;
			this.frame = frame;
			this.project = project;
		}
		#endregion Constructor

		#region Implementation of IContextualHelpProvider

		/// <summary>
		/// Accepts every help request, whatever the item or invoke context.
		/// </summary>
		public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
		{
			return true;
		}

		/// <summary>
		/// Ignores both arguments and returns the same help key each time.
		/// </summary>
		public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
		{
			return new HelpContext("AE.AssignmentViewerCommands");
		}

		#endregion
	}
}
