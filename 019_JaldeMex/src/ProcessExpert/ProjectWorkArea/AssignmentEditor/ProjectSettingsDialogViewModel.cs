/*
 * Drives a project settings dialog. The constructor builds a tree with one expanded root and four
 * child pages, then queues selection of the first child on the dispatcher. Selecting a tree item
 * maps its Identifier to a ProjectSettingsSelectionEnum value, which also picks the contextual
 * help key. Analysis enablement is read through a domain query and written through an
 * EnableProjectAnalysis command, and ProjectAnalysisStatusChanged records a pending change. Cancel
 * asks the user to confirm each pending auto-assign, auto-generate or analysis change before
 * setting Close.
 */
namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor
{
	using ClientEssentials.UIFramework;
	using Interfaces;
	using System.Collections.Generic;
	using System.Windows.Controls;
	using System.Windows;
	using Utilities.MVVM;
	using System.Globalization;
	using Collections;
	using Project.Commands;
	using Utilities.WPF;
	using System.Linq;
	using ProjectWorkArea.Resources;
	using Explorer;

	public class ProjectSettingsDialogViewModel : InteractiveViewModelBase, IContextualHelpProvider
	{
		#region Fields

		/// <summary>
		/// Kept for building the tree nodes. The base receives only the frame, so the model reaches
		/// only the nodes.
		/// </summary>
		private readonly IViewFrame frame;
		private bool close;
		private ProjectSettingsSelectionEnum projectSettingsSelectionEnumType;
		private bool isExpanded;
		private IObservableCollection<InteractiveViewModelBase> treeItems;
		private ProjectSettingsViewModel selectedTreeItem;
		private RelayCommand<SelectionChangedEventArgs> autoAssignFacetSelectionChangeCommand;
		private RelayCommand<SelectionChangedEventArgs> autoGenerateSelectionChangeCommand;
		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		public string Identifier { get; set; }

		public ContainerPreferenceDialogViewModel ContainerPrefDialogViewModel { get; set; }
		public ProjectViewModel PSProjectViewModel { get; set; }

		[RaisePropertyChanged]
		public bool Close
		{
			get
			{
				return close;
			}

			set
			{
				if (close != value)
				{
					close = value;
					RaiseViewModelPropertyChanged("Close");
				}
			}
		}

		[RaisePropertyChanged]
		public ProjectSettingsSelectionEnum ProjectSettingsSelectionEnumType
		{
			get
			{
				return projectSettingsSelectionEnumType;
			}

			set
			{
				if (projectSettingsSelectionEnumType != value)
				{
					projectSettingsSelectionEnumType = value;
					RaiseViewModelPropertyChanged("ProjectSettingsSelectionEnumType");
				}
			}
		}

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

		/// <summary>
		/// Gets or sets the root items of the settings tree
		/// </summary>
		[RaisePropertyChanged]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "OK")]
		public IObservableCollection<InteractiveViewModelBase> TreeItems
		{
			get
			{
				return treeItems;
			}

			set
			{
				if (treeItems != value)
				{
					treeItems = value;
					RaiseViewModelPropertyChanged("TreeItems");
				}
			}
		}

		public ProjectSettingsViewModel SelectedTreeItem
		{
			get
			{
				return selectedTreeItem;
			}

			set
			{
				if (value != selectedTreeItem)
				{
					selectedTreeItem = value;
					// Compares the identifier against four page identifiers in turn. Any other
					// identifier, including the root's "Settings", or a null item falls through to
					// Settings. For example, selecting the node built with Identifier "Assignment"
					// yields AutoAssignment.
					if ((selectedTreeItem != null) && string.Equals(ProjectTextResources.ContainerNameRules, selectedTreeItem.Identifier))
					{
						this.ProjectSettingsSelectionEnumType = ProjectSettingsSelectionEnum.ContainerNameRules;
					}
					else if ((selectedTreeItem != null) && string.Equals(ProjectTextResources.ProjectAnalysis, selectedTreeItem.Identifier))
					{
						this.ProjectSettingsSelectionEnumType = ProjectSettingsSelectionEnum.ProjectAnalysis;
					}
					else if ((selectedTreeItem != null) && string.Equals("Assignment", selectedTreeItem.Identifier))
					{
						// Matches the literal the constructor gives the auto-assign node, so the
						// two must change together.
						this.ProjectSettingsSelectionEnumType = ProjectSettingsSelectionEnum.AutoAssignment;
					}
					else if ((selectedTreeItem != null) && string.Equals(ProjectTextResources.Generation, selectedTreeItem.Identifier))
					{
						this.ProjectSettingsSelectionEnumType = ProjectSettingsSelectionEnum.Generation;
					}
					else
					{
						this.ProjectSettingsSelectionEnumType = ProjectSettingsSelectionEnum.Settings;
					}
					RaiseViewModelPropertyChanged<ProjectSettingsViewModel>(() => SelectedTreeItem);
				}
			}
		}

		public IProjectInformation ProjectInformation { get; set; }
		public RelayCommand<RoutedEventArgs> CloseSettingsDialogCommand { get; set; }
		public RelayCommand<RoutedEventArgs> CancelCloseSettingsDialogCommand { get; set; }

		/// <summary>
		/// Builds a new list with the two choices true and false on each read. AutoGenerateFlags
		/// and ProjectAnalysisFlags do the same.
		/// </summary>
		public List<bool> AutoAssignFlags
		{
			get
			{
				return new List<bool> { true, false };
			}
		}
		public List<bool> ProjectAnalysisFlags
		{
			get
			{
				return new List<bool> { true, false };
			}
		}
		private RelayCommand<SelectionChangedEventArgs> projectAnalyzeCommand;
		public RelayCommand<SelectionChangedEventArgs> ProjectAnalyzeCommand
		{
			get
			{
				// Created on first read and reused afterwards.
				projectAnalyzeCommand = projectAnalyzeCommand ?? new RelayCommand<SelectionChangedEventArgs>(ProjectAnalysisStatusChanged);
				return projectAnalyzeCommand;
			}

		}
		#endregion Properties
		public void ProjectAnalysisStatusChanged(SelectionChangedEventArgs args)
		{
			// Acts only when the selection swaps one value for another, so an initial selection
			// that adds without removing is ignored. AddedItems[0] must be a boxed bool. For
			// example, if analysis is enabled and false is picked, the new value becomes false and
			// the changed flag becomes true; picking true again resets the flag to false.
			if ((args.AddedItems.Count > 0) && (args.RemovedItems.Count > 0))
			{
				bool isAnalysisControlEnabled = ((bool)args.AddedItems[0]);
				if (((this.IsEnableProjectAnalysis == isAnalysisControlEnabled)))
				{
					IsEnableAnalysisNewValue = isAnalysisControlEnabled;
					IsEnableAnalysisChanged = false;
					return;
				}
				IsEnableAnalysisNewValue = isAnalysisControlEnabled;
				IsEnableAnalysisChanged = true;
			}
		}

		public bool IsEnableAnalysisChanged { get; set; }
		public bool IsEnableAnalysisNewValue { get; set; }
		/// <summary>
		/// Sends IsEnableAnalysisNewValue to the project through EnableProjectAnalysis. When the
		/// invocation proceeds, it raises the analysis notice so bindings query the stored state
		/// again. IsEnableAnalysisChanged is left as it was.
		/// </summary>
		public void ExecuteAnalyseProject()
		{
			((ServiceInvocation)
			(
				this.Frame.DomainObjectService.ExecuteCommand(new EnableProjectAnalysis() { Target = this.ProjectInformation.Project, IsEnableAnalysis = this.IsEnableAnalysisNewValue })))
				.ProceedWith(
				() =>
				{
					this.RaiseViewModelPropertyChanged<bool>(() => this.IsEnableProjectAnalysis);
					return;
				});
		}

		public bool IsEnableProjectAnalysis
		{
			get
			{
				// Runs a domain query on every read and treats the query's success flag as the
				// enabled state, so a failed query reads as disabled. ProjectInformation must be
				// set first.
				var inquiry = new Project.Queries.GetProjectAnalysisInformation()
				{
					Target = this.ProjectInformation.Project
				};
				var result = (ServiceInvocation)Frame.DomainObjectService.ExecuteQuery(inquiry);
				return result.Result.IsSuccess;
			}
			set
			{
				// Stores nothing. If the value differs from the queried state, it only raises a
				// notice so bindings query again.
				if (IsEnableProjectAnalysis != value)
				{
					RaiseViewModelPropertyChanged<bool>(() => IsEnableProjectAnalysis);
				}
			}
		}

		public RelayCommand<SelectionChangedEventArgs> AutoAssignFacetSelectionChangeCommand
		{
			get
			{
				// Binds to PSProjectViewModel's handler on first read, so PSProjectViewModel must
				// be set before the command is first requested. The same holds for the
				// auto-generate command below.
				autoAssignFacetSelectionChangeCommand = autoAssignFacetSelectionChangeCommand ??
					new RelayCommand<SelectionChangedEventArgs>(this.PSProjectViewModel.AutoAssignFacetSelectionChanged);
				return autoAssignFacetSelectionChangeCommand;
			}

		}

		public List<bool> AutoGenerateFlags
		{
			get
			{
				return new List<bool> { true, false };
			}
		}

		public RelayCommand<SelectionChangedEventArgs> AutoGenerateSelectionChangeCommand
		{
			get
			{
				autoGenerateSelectionChangeCommand = autoGenerateSelectionChangeCommand ??
					new RelayCommand<SelectionChangedEventArgs>(this.PSProjectViewModel.AutoGenerateSelectionChanged);
				return autoGenerateSelectionChangeCommand;
			}

		}

		#region Constructor

		/// <summary>
		/// Creates a new instance of ProjectSettingsDialogViewModel class.
		/// </summary>
		public ProjectSettingsDialogViewModel(object model, IViewFrame frame)
			: base(frame)
		{
			this.frame = frame;
			// The tree has one root, "Settings", which starts expanded. Its four children are, in
			// order: container name rules, assignment, project analysis and generation.
			TreeItems = new ObservableCollection<InteractiveViewModelBase>();
			CloseSettingsDialogCommand = new RelayCommand<RoutedEventArgs>(CloseSettingsDialog);
			CancelCloseSettingsDialogCommand = new RelayCommand<RoutedEventArgs>(CancelCloseSettingsDialog);
			var parentNode = new ProjectSettingsViewModel(model, this.frame)
			{
				Identifier = "Settings",
				IsExpanded = true
			};
			this.TreeItems.Add(parentNode);

			var node = new ProjectSettingsViewModel(model, this.frame)
			{
				Identifier = ProjectTextResources.ContainerNameRules
			};
			parentNode.ChildTreeItems.Add(node);

			var autoAssignSettingsViewModel = new ProjectSettingsViewModel(model, this.frame)
			{
				Identifier = "Assignment"
			};
			parentNode.ChildTreeItems.Add(autoAssignSettingsViewModel);

			var projectAnalysisViewModel = new ProjectSettingsViewModel(model, this.frame)
			{
				Identifier = ProjectTextResources.ProjectAnalysis
			};
			parentNode.ChildTreeItems.Add(projectAnalysisViewModel);

			var autoGenerateSettingsViewModel = new ProjectSettingsViewModel(model, this.frame)
			{
				Identifier = ProjectTextResources.Generation
			};
			parentNode.ChildTreeItems.Add(autoGenerateSettingsViewModel);

			if (parentNode.ChildTreeItems.Any())
			{
				// Selection is queued at background priority, so it runs after the constructor
				// returns. Selecting the first child sets the page type to ContainerNameRules.
				DispatchHelper.DispatcherQueueBackground(() => { SelectedTreeItem = (ProjectSettingsViewModel)parentNode.ChildTreeItems[0]; });
			}
		}
		#endregion Constructor

		#region Methods

		private void CloseSettingsDialog(RoutedEventArgs obj)
		{
			Close = true;
			RaiseViewModelPropertyChanged("Close");
		}

		/// <summary>
		/// Checks the three pending changes in order: auto-assign, auto-generate, then analysis.
		/// For each, Yes clears that flag and moves on, while any other answer returns and leaves
		/// the dialog open with the later flags untouched. With two pending changes, the user is
		/// asked twice before Close is set.
		/// </summary>
		private void CancelCloseSettingsDialog(RoutedEventArgs args)
		{
			//AutoAssign does not support undo, which is why user is asked for confirmation before settings updation.
			if (PSProjectViewModel.IsAutoAssignModified)
			{
				if (GetUserConfirmationResult() == MessageBoxResult.Yes)
				{
					PSProjectViewModel.IsAutoAssignModified = false;
				}
				else
				{
					return;
				}
			}

			//AutoGenerate does not support undo, which is why user is asked for confirmation before settings updation.
			if (PSProjectViewModel.IsAutoGenerateModified)
			{
				if (GetUserConfirmationResult() == MessageBoxResult.Yes)
				{
					PSProjectViewModel.IsAutoGenerateModified = false;
				}
				else
				{
					return;
				}
			}
			// This check shows the same auto-assign cancel message as the two above, because
			// GetUserConfirmationResult takes no message argument.
			if (IsEnableAnalysisChanged)
			{
				if (GetUserConfirmationResult() == MessageBoxResult.Yes)
				{
					IsEnableAnalysisChanged = false;
				}
				else
				{
					return;
				}
			}
			Close = true;
			RaiseViewModelPropertyChanged("Close");
		}

		private MessageBoxResult GetUserConfirmationResult()
		{
			// Builds the caption from the project identifier; for a project with identifier P1 it
			// reads "P1: Settings". ProjectInformation must be set.
			string projectItemDisplayIdentifier = string.Format(
						CultureInfo.CurrentCulture,
						"{0}: {1}",
						ProjectInformation.Project.Identifier,
						"Settings");
			// Blocks until the user answers. Callers accept only Yes, so any other result,
			// including the Cancel passed as the last argument, keeps the dialog open.
			var messageBoxServiceResult =
				ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
					this.Frame,
					ProjectTextResources.AutoAssignCancelMessage,
					 projectItemDisplayIdentifier,
					FrameViewRegistrationService.GetResource(Frame.FrameId, "IxProject") as UIElement,
					MessageBoxButton.YesNo,
					MessageBoxImage.Question,
					MessageBoxResult.Cancel);
			return messageBoxServiceResult;
		}

		public virtual void CanClose()
		{
		}

		#endregion

		#region IContextualHelpProvider Members

		public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
		{
			// Stays null for the Settings page type, which no branch matches.
			HelpContext result = null;
			if (ProjectSettingsSelectionEnumType == ProjectSettingsSelectionEnum.ContainerNameRules)
			{
				result = new HelpContext("AE.ContainerNamingRules");
			}
			else if (ProjectSettingsSelectionEnumType == ProjectSettingsSelectionEnum.AutoAssignment)
			{
				result = new HelpContext("AE.Assignment");
			}
			else if (ProjectSettingsSelectionEnumType == ProjectSettingsSelectionEnum.ProjectAnalysis)
			{
				result = new HelpContext("AE.ProjectAnalysis");
			}
			else if (ProjectSettingsSelectionEnumType == ProjectSettingsSelectionEnum.Generation)
			{
				result = new HelpContext("PE.AutoGeneration");
			}
			return result;
		}

		/// <summary>
		/// Accepts every request, even when GetHelpContext would return null.
		/// </summary>
		public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
		{
			return true;
		}

		#endregion
	}
}
