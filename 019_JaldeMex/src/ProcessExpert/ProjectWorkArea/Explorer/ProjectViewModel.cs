/*
 * Backs a project node in the explorer tree. It shows the project's progress state as an icon, a
 * tooltip and a visibility flag, and runs generate, regenerate and consistency checks under an
 * action name that also feeds error captions. It answers server feedback requests with blocking
 * message boxes and posts each reply back under the request's id. It opens a refine wrap window
 * whose view model lives in RefineViewModel until the window's terminate callback clears it, and
 * it stops the frame from closing while that window or other work is active. The auto-assign and
 * auto-generate flags change in two steps: selection handlers confirm and stage a new value, and
 * the Execute methods later send a command only if the staged value differs from the project's.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ProgressStatus;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using IExportable = JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces.IExportable;
using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Feedback;
using JaldeMex.ProcessExpert.Project.Source.Commands.Feedbacks;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
	public class ProjectViewModel : ProjectItemViewModel, IRefinable, ICommandExecution, IReGeneratable, IGeneratable, IExportable, IProgressStateProvider, IWrapEditable
	{
		public string LastCreatedFolderPath { get; set; }
		public Folder LastCreatedFolder { get; set; }

		/// <summary>
		/// Recomputed on every read from the current progress state, so it needs no stored copy.
		/// </summary>
		public string ProgressTooltip
		{
			get { return UpdateProgressStatusTooltip(); }
		}

        public Geometry ProgressIcon
        {
            get
            {
                // The state name is parsed to its enum member, and the member's integer value,
                // written as text, is the resource key. For example, a member worth 3 looks up key
                // "3". A missing or blank state looks up "0". A name that is not a member makes
                // Enum.Parse throw. A key that is not found, or a resource that is not a Geometry,
                // yields null.
                int value = 0;
                if (!string.IsNullOrWhiteSpace(ProgresState))
                {
                    value = (int)Enum.Parse(typeof(ProjectProgressState), ProgresState);
                }
                return System.Windows.Application.Current.TryFindResource(value.ToString(CultureInfo.InvariantCulture)) as Geometry;
            }
        }
		
		public string ProgresState
		{
			get { return (Model as IProgressable).ProgressState; }
		}

		public bool IsProgressStateVisible
		{
			get
			{
				// Any non-empty string counts as visible, including whitespace, which ProgressIcon
				// and the tooltip treat as a missing state.
				if(!string.IsNullOrEmpty((Model as IProgressable).ProgressState))
				{
					
					return true;
				}
				return false;
			}
		}
		public bool IsWrapEditorOpenInProgress { get; set; }

        public bool IsWrapWindowExtracted { get; set; }
        /// <summary>
        /// Non-null only while a refine wrap window is open; RefineInProgress and
        /// UpdateWrapContainerTitle both test it.
        /// </summary>
        public WrapContainerViewModel RefineViewModel { get; set; }

		/// <summary>
		/// The same project object that the constructor hands to the base class as the model;
		/// OnModelPropertyChanged reads its Identifier from here.
		/// </summary>
		private readonly JaldeMex.ProcessExpert.Project.ProjectItem project;
		public IProjectInformation ProjectInformation { get; private set; }
        protected Entity EntityModel { get; private set; }

		public ProjectViewModel(ITreeListViewItemViewModel parent, IViewFrame viewFrame, IProjectInformation projectInformation) : base(projectInformation.Project, parent, viewFrame)
		{
			this.project = projectInformation.Project;
			this.ProjectInformation = projectInformation;
			// Looked up once here and later copied into every WrapParameters built by
			// InitializeWrapParameters.
			this.EntityModel = CommonHelper.FindSystem(viewFrame);
			UpdateProgressStatusTooltip();
		}

		public bool CompileErrors
		{
			get { return ProjectInformation.Project.CompileErrors; }
		}

		public virtual string CompileErrorToolTip
		{
			get { return string.Empty; }
		}

		public override bool CanShowProperties()
		{
			return true;
		}

		public override DeleteConfirmationData CanDelete()
		{
			return new DeleteConfirmationData { IsVisible = true, CanDelete = true };
		}

		public virtual Result InitializeWrap(WrapParameters wrapParameters)
		{
			// The parameters must be filled before Create is called, because the container is
			// built from them.
			InitializeWrapParameters(wrapParameters);
			RefineViewModel = WrapContainerViewModel.Create<WrapContainerViewModel>(this, wrapParameters, this.GetInnerWorkSpace().FirstOrDefaultWorkArea);
			if(RefineViewModel != null)
			{
				// Keeps the title bar current while the refine window is open; the OnTerminate
				// callback set up in InitializeWrapParameters removes this subscription.
				RefineViewModel.EntityModelPropertyChanged += UpdateWrapContainerTitle;
			}
            return new Result();
		}
		public void InitializeWrapParameters(WrapParameters wrapParameters)
		{
			var refineiWrapContainerIdentifier = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", this.Identifier, ProjectTextResources.Refine);
			var saveOnCloseQuestionMessage = string.Format(CultureInfo.InvariantCulture, TextResources.SaveRefinementOf, this.Identifier);

			wrapParameters.EntityModel = EntityModel;
			wrapParameters.Model = Model as JaldeMex.ProcessExpert.Project.Project;
			wrapParameters.IconResourceKey = IconResourceKey;
			wrapParameters.Title = Identifier;
			wrapParameters.Identifier = refineiWrapContainerIdentifier;
			wrapParameters.FrameInternalName = "RefinmentWorkArea";
			wrapParameters.QuestionMessageSaveOnClose = saveOnCloseQuestionMessage;
			// Runs when the wrap window ends. It unsubscribes before it disposes, then sets
			// RefineViewModel to null, which makes RefineInProgress false again. RefineViewModel
			// is read when the callback runs, not when it is created.
			wrapParameters.OnTerminate = () => {
				RefineViewModel.EntityModelPropertyChanged -= UpdateWrapContainerTitle;
				RefineViewModel.Dispose();
			    RefineViewModel = null;
			};
			// Asks for a lock on this project's frame during the refinement, with a localized text
			// naming the purpose.
			wrapParameters.AcquireModelFrameLock = new AcquireRefinementFrameLock { Target = Model, Purpose = TextResources.LockFrame };
		}


		public override void ProcessCommandFeedback(FeedbackRequest feedback)
		{
			// Each of the three feedback types is tested on its own, not with else-if. A request
			// that matches none of them is ignored here, apart from the base behaviour.
			var serverFeedback = feedback as PendingContainerImportFeedback;
			if(serverFeedback != null)
			{
			    var messageBoxText = serverFeedback.IsSupervisionParticipants
			        ? string.Format(CultureInfo.CurrentCulture, ProjectTextResources.LastRefinementNotSucessfullMessage,
			            "Supervision Project")
			        : string.Format(CultureInfo.CurrentCulture, ProjectTextResources.LastRefinementNotSucessfullMessage,
			            "Control Project");
			    // Set before the message is shown so ErrorMessageCaption gives "Identifier:
			    // Refine" as the box caption.
			    ActionName = ProjectTextResources.Refine;
			    // Invoke is synchronous, so the box shows on the UI thread and the reply is posted
			    // only after the user closes it. The reply carries the request's RequestGuid so
			    // the server can match it.
			    System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
			    {
			        ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame, messageBoxText, ErrorMessageCaption(), IconResourceKey,
			            MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK);
			        var reply = new PendingContainerImportFeedbackReply { RequestGuid = serverFeedback.RequestGuid };
			        Frame.DomainObjectService.PostFeedback(reply);
			    }));
			}
			var deleteMappedProjectConfirmationFeedback = feedback as DeleteMappedProjectConfirmationFeedback;
			if (deleteMappedProjectConfirmationFeedback != null)
			{
				// The server-supplied message is a format string whose {0} receives the word
				// "delete".
				var confirmationMessage = string.Format(CultureInfo.CurrentCulture, deleteMappedProjectConfirmationFeedback.Message, "delete");
				var messagboxTitle = string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", Identifier, "Delete");

				System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
				{
					// The default button is No, so Confirmed is true only when the user explicitly
					// picks Yes.
					var diagResult = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame, confirmationMessage, messagboxTitle, IconResourceKey,
						MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes;

					var reply = new DeleteMappedProjectConfirmationFeedbackReply
					{
						RequestGuid = deleteMappedProjectConfirmationFeedback.RequestGuid,
						Confirmed = diagResult
					};
					Frame.DomainObjectService.PostFeedback(reply);
				}));				
			}

			// Same flow as the mapped-project case, but the reply type is the one for deployed
			// projects.
			var deleteDeployedProjectConfirmationFeedback = feedback as DeleteDeployedProjectConfirmationFeedback;
			if (deleteDeployedProjectConfirmationFeedback != null)
			{
				var confirmationMessage = string.Format(CultureInfo.CurrentCulture, deleteDeployedProjectConfirmationFeedback.Message, "delete");
				var messagboxTitle = string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", Identifier, "Delete");

				System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
				{
					var diagResult = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame, confirmationMessage, messagboxTitle, IconResourceKey,
						MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes;

					var reply = new DeleteDeployedProjectConfirmationFeedbackReply
					{
						RequestGuid = deleteDeployedProjectConfirmationFeedback.RequestGuid,
						Confirmed = diagResult
					};
					Frame.DomainObjectService.PostFeedback(reply);
				}));
			}			
		}

		public bool RefineInProgress
		{
			get { return RefineViewModel != null; }
		}

		/// <summary>
		/// ActionName is set by Refine, Regenerate, Generate and CheckConsistency before they run,
		/// so the caption names the action that failed.
		/// </summary>
		protected override string ErrorMessageCaption()
		{
			return string.Format(CultureInfo.CurrentCulture, "{0}: {1}", Identifier, ActionName);
		}
		#region IReGeneratable Members
		public Result Regenerate(UserCommand innerCommand)
		{
			ActionName = ProjectTextResources.Regenerate;
			return Execute(innerCommand);
		}
		#endregion
		#region IGeneratable Members
		public Result Generate(UserCommand innerCommand)
		{
			ActionName = ProjectTextResources.Generate;
			return Execute(innerCommand);
		}
        #endregion

        #region AutoAssignProperties
        /// <summary>
        /// True once the user has staged a change to the auto-assign flag that
        /// ExecuteAutoAssignCommand has not yet sent.
        /// </summary>
        public bool IsAutoAssignModified { get; set; }
        private bool AutoAssignFacetsNewValue { get; set; }

        /// <summary>
        /// A new two-item list on each read; these are the only two choices the selector offers.
        /// </summary>
        public List<bool> AutoAssignFlags
		{
			get { return new List<bool> {true, false}; }
		}
		public bool AutoAssignFacets
		{
			get {

                // While nothing is staged, each read records the project's current value as the
                // baseline that a declined change is compared against.
                if (!IsAutoAssignModified)
                {
                    InitialFlagValue = ProjectInformation.Project.AutoAssignFacets;
                }
                return ProjectInformation.Project.AutoAssignFacets;
            }
			set
			{
			    if(AutoAssignFacets != value)
			    {
			        IsAutoAssignModified = true;
			        RaiseViewModelPropertyChanged(() => AutoAssignFacets);
			    }
            }
		}

		public RelayCommand<SelectionChangedEventArgs> AutoAssignFacetSelectionChangeCommand
		{
			get
			{
			    // Created lazily once and reused, so bindings always receive the same command
			    // instance.
			    autoAssignFacetSelectionChangeCommand = autoAssignFacetSelectionChangeCommand ??
			                                            new RelayCommand<SelectionChangedEventArgs>(AutoAssignFacetSelectionChanged);
			    return autoAssignFacetSelectionChangeCommand;
			}
		}

        private RelayCommand<SelectionChangedEventArgs> autoAssignFacetSelectionChangeCommand;
        /// <summary>
        /// Written by both the AutoAssignFacets and AutoGenerateContainers getters, so it holds the
        /// baseline of whichever of the two was read last.
        /// </summary>
        private bool InitialFlagValue;

        public void AutoAssignFacetSelectionChanged(SelectionChangedEventArgs args)
        {
            bool validationResult = true;
            // Acts only when one item replaced another, which skips the selector's first
            // selection, where nothing is removed.
            if (args.AddedItems.Count > 0 && args.RemovedItems.Count > 0)
            {
                bool newValue = (bool)args.AddedItems[0];
                if (AutoAssignFacets == newValue)
                    return;
                // Only switching the flag on needs confirmation. For example, if the project value
                // is false and the user picks true, a Yes/No box appears with No as the default.
                // Yes stages true; No stages nothing. Picking false stages false with no prompt.
                if (newValue)
                {
                    var messageboxTitle = string.Format(CultureInfo.CurrentCulture, "{0}: {1}",
                        ProjectInformation.Project.Identifier, ProjectTextResources.AutoAssign);
                    if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame, ProjectTextResources.AutoAssignMessage,
                        messageboxTitle, "Project", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No)
                    {
                        validationResult = false;
                        // Raising the change makes the bound selector read the project's value
                        // again, which moves the selection back.
                        RaiseViewModelPropertyChanged(() => AutoAssignFacets);

                        if (InitialFlagValue == AutoAssignFacets)
                        {
                            IsAutoAssignModified = false;
                        }
                        else
                        {
                            IsAutoAssignModified = true;
                        }
                    }
                    else
                    {
                        AutoAssignFacetsNewValue = newValue;
                    }
                }
                // Reached after a Yes or when switching off; marks the staged value as pending.
                if (validationResult)
                {
                    AutoAssignFacetsNewValue = newValue;
                    IsAutoAssignModified = true;
                }
            }
        }
		#endregion

        #region AutoGenerateProperties
        public bool IsAutoGenerateModified { get; set; }

        private bool AutoGenerateNewValue { get; set; }

        public List<bool> AutoGenerateFlags
		{
			get { return new List<bool> { true, false }; }
		}

		public bool AutoGenerateContainers
		{
			get
			{
                if (!IsAutoGenerateModified)
                {
                    InitialFlagValue = ProjectInformation.Project.AutoGenerate;
                }
                return ProjectInformation.Project.AutoGenerate; 
            }
			set 
            { 
                if(AutoGenerateContainers != value)
                {
                    IsAutoGenerateModified = true;
                    RaiseViewModelPropertyChanged(() => AutoGenerateContainers);
                }
            }
		}
        public void AutoGenerateSelectionChanged(SelectionChangedEventArgs args)
        {
            bool validationResult = true;
            // Same rules as AutoAssignFacetSelectionChanged: it reacts only to a replaced
            // selection and asks for confirmation only when the flag is switched on.
            if (args.AddedItems.Count > 0 && args.RemovedItems.Count > 0)
            {
                bool newValue =(bool)args.AddedItems[0];
                if (AutoGenerateContainers ==  newValue)
                    return;
                if (newValue)
                {
                    var messageboxTitle = string.Format(CultureInfo.CurrentCulture, "{0}: {1}",ProjectInformation.Project.Identifier, ProjectTextResources.AutoGenerate);
                    if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Frame, ProjectTextResources.AutoGenerateMessage,
                        messageboxTitle, "Project", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No)
                    {
                        validationResult = false;
                        RaiseViewModelPropertyChanged(() => AutoGenerateContainers);
                        if (InitialFlagValue == AutoGenerateContainers)
                        {
                            IsAutoGenerateModified = false;
                        }
                        else
                        {
                            IsAutoGenerateModified = true;
                        }
                    }
                    else
                    {

                        AutoGenerateNewValue = newValue;
                    }
                }
                if (validationResult)
                {
                    AutoGenerateNewValue  = newValue;
                    IsAutoGenerateModified = true;
                }
            }
        }
        /// <summary>
        /// Sends AutoAssign only when a change is staged and still differs from the project's
        /// current value. If the user stages false on a project that is already false, nothing is
        /// sent. IsAutoAssignModified is not reset here.
        /// </summary>
        public void ExecuteAutoAssignCommand()
        {
            if (IsAutoAssignModified)
            {
                if (AutoAssignFacets != AutoAssignFacetsNewValue)
                    base.Frame.DomainObjectService.ExecuteCommand(
                        new AutoAssign { Target = ProjectInformation.Project, AutoAssignFacets = AutoAssignFacetsNewValue });
            }
        }
        /// <summary>
        /// Same rule as ExecuteAutoAssignCommand, applied to the auto-generate flag and the
        /// AutoGenerate command.
        /// </summary>
        public void ExecuteAutoGenerateCommand()
        {
            if (IsAutoGenerateModified)
            {
                if (AutoGenerateContainers != AutoGenerateNewValue)
                    base.Frame.DomainObjectService.ExecuteCommand(
                        new AutoGenerate { Target = ProjectInformation.Project, AutoGenerateContainers = AutoGenerateNewValue });
            }
        }
        #endregion

        public Result CheckConsistency(UserCommand innerCommand)
		{
			ActionName = ProjectTextResources.CheckInconsistency;
			return Execute(innerCommand);
		}

		/// <summary>
		/// Only Composite templates count here. Subclasses can widen this, and GetSupportedFacets
		/// uses it to filter.
		/// </summary>
		public virtual bool IsTemplateTypeSupported(Template templateType)
		{
			return templateType is Composite;
		}

		public virtual string ParticipantBaseType { get; private set; }
		
		public void NavigateToContainerAndFacet(string projectFacetPath, InstanceFacet instanceFacet, ProjectFacet projectFacet)
		{
			// A facet with no usages is shown by opening the assignment editor on its instance.
			// Otherwise the editor is opened in a later dispatcher pass at Render priority, and
			// the facet is found through its container.
			if(instanceFacet.UsageCount.Value == 0)
			{
				NavigateToAssignmentEditor(instanceFacet.Instance);
			}
			else
			{
				System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() => NavigateToAssignmentEditorContainer(projectFacetPath, projectFacet, instanceFacet)));
			}
			
		}

		private Instance instance;

		private void NavigateToAssignmentEditor(Instance appInstance)
		{
			// Stored in a field that the load handler reads when it fires. A second call before
			// loading finishes makes the handler use the newer instance.
			this.instance = appInstance;
			var assignmentEditorFrame = OpenFrameHelper.OpenAssignmentEditor(this, null);
			EventHandler handler = null;
			// The handler removes itself, so it runs only once. It is attached before LoadData so
			// the finish event cannot be missed.
			handler = (sender, args) =>
			{
				((AssignmentEditorViewModel)assignmentEditorFrame.Content).NavigateToInstance(this.instance);
				assignmentEditorFrame.Content.LoadDataFinished -= handler;
			};
			assignmentEditorFrame.Content.LoadDataFinished += handler;
			assignmentEditorFrame.LoadData();
		}

		private void NavigateToAssignmentEditorContainer(string projectFacetPath, ProjectFacet projectFacet, InstanceFacet instanceFacet)
		{
			var assignmentEditorFrame = OpenFrameHelper.OpenAssignmentEditor(this, null);
			EventHandler handler = null;
			handler = (sender, args) =>
			{
				// Navigation is deferred once more at Render priority. If the container pane does
				// not implement INavigationToFacet, nothing happens.
				System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(() => (((AssignmentEditorViewModel)assignmentEditorFrame.Content).ContainerPaneViewModel as INavigationToFacet)?.NavigateToFacet(projectFacetPath, projectFacet, this)));
				assignmentEditorFrame.Content.LoadDataFinished -= handler;
			};
			assignmentEditorFrame.Content.LoadDataFinished += handler;
			assignmentEditorFrame.LoadData();
		}
		
		public int GetSupportedFacets(IList<InstanceFacet> facetList)
		{
			// Counts facets that are enabled, whose instance is valid and whose template this
			// project supports; an empty list gives 0.
			return facetList.Count(instanceFacet => IsTemplateTypeSupported(instanceFacet.Template) 
                                        && instanceFacet.Instance.IsValid &&  instanceFacet.IsEnabled);
		}


		private string UpdateProgressStatusTooltip()
		{
			string returnedProgressStatusTooltip = null;
			// A missing state gets the same text as ProjectProgressState.PendingAssignment. States with no case
			// return null, so no tooltip is shown.
			if (string.IsNullOrWhiteSpace(ProgresState))
			{
				return ProjectTextResources.NoFacetsGenerated;
			}
			// The state name is turned back into its enum member and compared by integer value.
			switch ((int)Enum.Parse(typeof(ProjectProgressState), ProgresState))
			{
				case (int)ProjectProgressState.PendingAssignment:
					returnedProgressStatusTooltip = ProjectTextResources.NoFacetsGenerated;
					break;
				case (int)ProjectProgressState.ContainerNotGenerated:
					returnedProgressStatusTooltip = ProjectTextResources.PendingActionInContainer;
					break;
				case (int)ProjectProgressState.AllContainersGeneratedWithNoExecutables:
					returnedProgressStatusTooltip = ProjectTextResources.NoExecutableExists;
					break;
				case (int)ProjectProgressState.ExecutableNotBuilt:
					returnedProgressStatusTooltip = ProjectTextResources.PendingActionInExecutable;
					break;
				default:
					returnedProgressStatusTooltip = null;
					break;
			}
			return returnedProgressStatusTooltip;
		}

		protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnModelPropertyChanged(sender, e);
			// An identifier change copies the new name and stops there; the progress properties
			// are left alone.
			if (e.PropertyName.Equals("Identifier"))
			{
				Identifier = project.Identifier;
				return;
			}
			if (e.PropertyName.Equals("ProgressState"))
			{
				// These four properties are computed from the model's ProgressState, so each is
				// raised for bindings to re-read. "ProgresState" matches the view-model property's
				// own spelling.
				RaiseViewModelPropertyChanged("ProgresState");
				RaiseViewModelPropertyChanged("ProgressIcon");
				RaiseViewModelPropertyChanged("IsProgressStateVisible");
				RaiseViewModelPropertyChanged("ProgressTooltip");
			}
		}

		public void SelectContainerAndFacet(ProjectFacet projectFacet, ContainerExplorerViewModel container, string containerIdentifier)
		{
			// Expands a collapsed root parent so this node's container rows exist before
			// selection.
			if (Parent != null && Parent.IsRoot && !Parent.IsExpanded)
			{
				Parent.IsExpanded = true;
			}
			// Queued at background priority so the expansion above can take effect first.
			DispatchHelper.DispatcherQueueBackground(() =>
			{
				var detailsViewModel = container.ExpandInnerDetailsAndSelectContainerView();
				// If the details view is already loaded, selection happens at once. Otherwise a
				// self-removing handler does it once, when LoadDataFinished fires.
				if (detailsViewModel.Owner.IsLoaded)
				{
					detailsViewModel.SelectContainerAndFacet(containerIdentifier, projectFacet);
					((BaseExplorerViewModel)Frame.Content).BringIntoView(container, null);
				}
				else
				{
					EventHandler selectContainerAndFacetHandler = null;
					selectContainerAndFacetHandler = (s, e) =>
					{
						detailsViewModel.SelectContainerAndFacet(containerIdentifier, projectFacet);
						((BaseExplorerViewModel)Frame.Content).BringIntoView(container, null);
						detailsViewModel.LoadDataFinished -= selectContainerAndFacetHandler;
					};
					detailsViewModel.LoadDataFinished += selectContainerAndFacetHandler;
				}
			});
		}
		
        protected override void CleanUpmanagedResources()
		{
			// Disposes only the children that implement IDisposable, before the base cleanup runs.
			Children.OfType<IDisposable>().ForEach(x => x.Dispose());
			base.CleanUpmanagedResources();
		}
		
		protected virtual void UpdateWrapContainerTitle()
		{
			if (this.RefineViewModel == null)
				return;

            // The title has the form "<entity> : <Project text> '<project identifier>' <offline
            // text>".
            RefineViewModel.TitleBarText = string.Format(CultureInfo.CurrentUICulture, "{0} : {1} '{2}' {3}",
				RefineViewModel.EntityIdentifier, ProjectTextResources.Project,
				this.ProjectInformation.Project.Identifier, ProjectTextResources.RefineOfflineText);
		}

	    /// <summary>
	    /// Virtual; the root workspace is the default. InitializeWrap and GetWrpaEditorWorkSpace
	    /// both go through it, so an override changes both.
	    /// </summary>
	    public virtual IWorkspace GetInnerWorkSpace()
		{
			return Frame.RootWorkspace;
		}

		/// <summary>
		/// Returns null by default; subclasses that can map editor containers to explorer
		/// containers override it.
		/// </summary>
		public virtual ExplorerContainerViewModelBase GetExplorerContainerViewModelFromContainer(
			AEContainerViewModelBase container)
		{
			return null;
		}

		public void OnFrameClosing(object sender, CancellableEventArgs cancellableEventArgs)
		{
			// Closing is vetoed while the view model is busy, a wrap editor is opening, or a wrap
			// window is extracted.
			if (IsBusy || IsWrapEditorOpenInProgress || IsWrapWindowExtracted)
			{
				cancellableEventArgs.Cancel = true;
			}
		}

		public IWorkspace GetWrpaEditorWorkSpace()
		{
			return GetInnerWorkSpace();
		}

		protected override void CleanUpUnmanagedResources()
		{
			// Detaches OnFrameClosing, so the frame no longer calls this view model after cleanup;
			// the null check skips this when no frame is set.
			if (Frame != null) Frame.Closing -= OnFrameClosing;
			base.CleanUpUnmanagedResources();
		}

		/// <summary>
		/// Returns null by default; subclasses override it to resolve a container from its key.
		/// </summary>
		public virtual JaldeMex.ProcessExpert.Project.Container GetContainer(long containerKey)
		{
			return null;
		}
	}
}
