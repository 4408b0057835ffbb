/*
 * Abstract view model for a project container shown as a grid row. It wraps a ProjectItem model
 * and exposes its lock, validity and progress state through computed getters, which are
 * re-announced whenever the model reports a matching property change. Generate and regenerate
 * requests pass through ExecuteCommand. Their results and faults go to OnInnerCommandCompleted and
 * HandleFault, which show message boxes and record a SaveLastActionSummary. A virtualised facet
 * collection holds the row's facets, and the key and mouse commands built in the constructor
 * change which loaded facets are selected.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.Views;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using System.Windows.Media;
using JaldeMex.ProcessExpert.Project.Commands;
using Container = JaldeMex.ProcessExpert.Project.Container;
using JaldeMex.ProcessExpert.Source.FoundationEssentials.FaultContracts;
using ModifierKeys = System.Windows.Input.ModifierKeys;

namespace JaldeMex.ProcessExpert.ProjectWorkArea
{
    public abstract class BaseContainerViewModel : GridItemViewModelBase<IViewModel>, IDropTarget, IGeneratable, ICommandExecution, IReGeneratable, ISelectableItemContainer, ISelectableItem
    {
        private string identifierToolTip;
        /// <summary>
        /// Kept beside the base Model so that Description and Identifier can be read from the typed
        /// ProjectItem directly.
        /// </summary>
        private readonly ProjectItem projectItem;
        private bool allowOnlyDrop;
        private bool allowMultipleSelection;
        /// <summary>
        /// Read by FilteredItems: while false, that method returns an empty list.
        /// </summary>
        private bool selectAllMode;
        private bool assignmentInProgress;

        /// <summary>
        /// Has no backing field and is rebuilt on each read, so bindings refresh only when
        /// OnModelPropertyChanged raises ProgressTooltip after a ProgressState change.
        /// </summary>
        public string ProgressTooltip
        {
            get { return UpdateProgressStatusTooltip(); }
        }

        [RaisePropertyChanged]
        public string IdentifierToolTip
        {
            get { return identifierToolTip; }
            set
            {
                if (identifierToolTip != value)
                {
                    identifierToolTip = value;
                    RaiseViewModelPropertyChanged("IdentifierToolTip");
                }
            }
        }

        /// <summary>
        /// Order matters: ParentViewModel must be set before AllowMultipleSelection, because that
        /// setter builds GridDataViewModel from ParentViewModel at that moment.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "OK")]
        protected BaseContainerViewModel(IViewModel parent, ProjectItem projectItem, IViewFrame viewFrame)
          : base(projectItem, parent, viewFrame)
        {
            this.projectItem = projectItem;
            ParentViewModel = parent;
            ProjectFacets = new VirtualProjectFacetsCollection(this.Model) { AssumedVirtualItemCount = 10 };
            // The Description setter compares against this same projectItem's Description, so this
            // assignment finds them equal and sends no update command.
            Description = projectItem.Description;
            AllowOnlyDrop = true;
            // The field starts false, so this assignment runs OnAllowMultipleSelectionChanged and
            // creates GridDataViewModel.
            AllowMultipleSelection = true;
            PreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(OnPreviewKeyCommand);
            GridViewRowPreviewMouseDownCommand = new RelayCommand<MouseEventArgs>(OnGridViewRowPreviewMouseDownCommand);
            GridViewRowPreviewMouseUpCommand = new RelayCommand<MouseEventArgs>(OnGridViewRowPreviewMouseUpCommand);
            MakeReadOnly = false;
            // The result is thrown away; the call only runs the progress-state parse early, so an
            // unknown non-empty state fails at construction rather than at first binding.
            UpdateProgressStatusTooltip();
            this.DiscardSelectAllMode = true;
        }

        public bool MakeReadOnly
        {
            get;set;
        }

        #region Overridden Properties
        /// <summary>
        /// Returns whether the item's ShowLock property is true
        /// </summary>
        public bool IsBaseEntityLocked
        {
            get
            {
                return EntityLocked();
            }
        }

        /// <summary>
        /// Gives false when Model is not a Container, so other model types never show as locked.
        /// </summary>
        private bool EntityLocked()
        {
            bool isLocked = false;
            Container projectItem = Model as Container;
            if (projectItem != null)
            {
                isLocked = projectItem.ShowLock;
            }
            return isLocked;
        }
        #endregion

        #region IDropTarget Interface
        /// <summary>
        /// Only asks the virtual collection to load the page holding the facet. Whether it is
        /// selected is left to the collection.
        /// </summary>
        public void SelectItem(ProjectFacet projectFacet)
        {
            VirtualProjectFacetsCollection projectFacets = ProjectFacets;
            if (projectFacets != null)
            {
                projectFacets.LoadPageContainingItem(projectFacet);
            }
        }

        /// <summary>
        /// Allows or disallows multiple selection.
        /// </summary>
        public bool AllowMultipleSelection
        {
            get
            {
                return allowMultipleSelection;
            }
            set
            {
                if (allowMultipleSelection != value)
                {
                    allowMultipleSelection = value;
                    OnAllowMultipleSelectionChanged();
                }
            }
        }

        /// <summary>
        /// Assignemnt is in progress.
        /// </summary>
        [RaisePropertyChanged]
        public bool AssignmentInProgress
        {
            get { return assignmentInProgress; }
            set
            {
                if (assignmentInProgress != value)
                {
                    assignmentInProgress = value;
                    RaiseViewModelPropertyChanged("AssignmentInProgress");
                }
            }
        }

        public ValidityStatusType ValidityStatus
        {
            get { return GetValidityStatus(); }
        }

        /// <summary>
        /// Falls back to ValidityStatusType.None when Model is not a Container.
        /// </summary>
        private ValidityStatusType GetValidityStatus()
        {
            ValidityStatusType validityStatus = ValidityStatusType.None;
            Container projectItem = Model as Container;
            if (projectItem != null)
            {
                validityStatus = projectItem.ValidityStatus;
            }
            return validityStatus;
        }

        /// <summary>
        /// Requires Model to be a Container: the unchecked cast makes any other model throw here. A
        /// null or empty ProgressState hides the indicator.
        /// </summary>
        public virtual bool IsProgressStateVisible
        {
            get
            {
                return !string.IsNullOrEmpty((Model as Container).ProgressState) ? true : false;
            }
        }

        /// <summary>
        /// Parses the state name to the enum and turns it into its integer value. That number, as a
        /// string, is used as the application resource key, so each shown state needs a resource
        /// keyed by its number. A missing or non-Geometry resource yields null, while an empty or
        /// unknown state makes Enum.Parse throw.
        /// </summary>
        public Geometry ProgressIcon
        {
            get
            {
                int reslut = (int)System.Enum.Parse(typeof(ContainerProgressState), ProgresState);

                return System.Windows.Application.Current.TryFindResource(reslut.ToString()) as Geometry;
            }
        }

        /// <summary>
        /// Requires Model to implement IProgressable. Every progress getter above reads through
        /// this property.
        /// </summary>
        public string ProgresState
        {
            get { return (Model as IProgressable).ProgressState; }
        }

        protected virtual string UpdateProgressStatusTooltip()
        {
            // A null or empty state gives a null tooltip. Enum.Parse throws on an unknown state, and
            // the constructor calls this method, so construction needs a model whose ProgressState
            // is empty or parseable. States without a case give a null tooltip.
            if (string.IsNullOrEmpty(ProgresState))
            {
                return null;
            }
            // Enum.Parse is called without ignoreCase, so the state text must match a member name
            // exactly in case, or be a numeric string.
            switch ((ContainerProgressState)System.Enum.Parse(typeof(ContainerProgressState), ProgresState))
            {
                case ContainerProgressState.NoAssignment:
                    return ProjectTextResources.ContainerNoAssignment;
                case ContainerProgressState.FacetNotGenerated:
                    return ProjectTextResources.FacetNotGenerated;
                case ContainerProgressState.PendingAction:
                    return ProjectTextResources.ContainerPendingActions;
                case ContainerProgressState.WarningError:
                    return ProjectTextResources.ContainerWarningOrError;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The progress, validity and lock getters have no backing fields. Each model change is
        /// therefore re-raised under the view-model names that depend on it. A ProgressState change
        /// affects all four progress properties.
        /// </summary>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ProgressState")
            {
                RaiseViewModelPropertyChanged("ProgressIcon");
                RaiseViewModelPropertyChanged("IsProgressStateVisible");
                RaiseViewModelPropertyChanged("ProgresState");
                RaiseViewModelPropertyChanged("ProgressTooltip");
            }
            else if (e.PropertyName == "ValidityStatus")
            {
                RaiseViewModelPropertyChanged("ValidityStatus");
            }
            else if (e.PropertyName == "ShowLock")
            {
                RaiseViewModelPropertyChanged("IsBaseEntityLocked");
            }
            else if (e.PropertyName == "Identifier")
            {
                // NodeIdentifier is copied before the change notice so that listeners reading it
                // during the notice see the new value.
                NodeIdentifier = projectItem.Identifier;
                RaiseViewModelPropertyChanged("Identifier");
            }
        }

        public GridViewDataControlViewModel GridDataViewModel
        {
            get;
            private set;
        }

        public VirtualProjectFacetsCollection ProjectFacets
        {
            get;
            private set;
        }

        public bool Filtered { get; set; }

        public bool Sorted { get; set; }

        public virtual bool EnableFacetGrid
        {
            get { return true; }
        }

        public bool SelectAllMode
        {
            get { return selectAllMode; }
            set
            {
                if (value != selectAllMode)
                {
                    selectAllMode = value;
                    RaiseViewModelPropertyChanged<bool>(() => SelectAllMode);
                }
            }
        }

        public bool DiscardSelectAllMode
        {
            get;
            set;
        }

        public bool IsToggleRequired
        {
            get;
            set;
        }

        #region Private Methods

        /// <summary>
        /// Builds the grid model with the ParentViewModel current at the time of the change, so a
        /// later ParentViewModel change does not reach an existing GridDataViewModel.
        /// </summary>
        private void OnAllowMultipleSelectionChanged()
        {
            GridDataViewModel = this.AllowMultipleSelection ? new GridViewDataControlViewModel(null, ParentViewModel) : null;
        }

        #endregion

        public IViewModel ParentViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// The getter reads the model directly and the view model keeps no copy. A typed value
        /// therefore shows only once the model changes, or once a concurrency fault forces a
        /// re-read.
        /// </summary>
        public string Description
        {
            get
            {
                return projectItem.Description;
            }
            set
            {
                if (projectItem.Description != value)
                {
                    // Set before the command is created and cleared only in the busy-status
                    // completion handler, so the view stays busy for the whole round trip.
                    IsBusy = true;

                    CommandInvocation command = UpdateProperty(() => Description, CommandInvokingEnvironments.Client, value);

                    command.OnInvocationCompleted(() =>
                        {
                            // A ConcurrentUsageFault drops the Description validation errors.
                            // Raising the property then makes the binding re-read
                            // projectItem.Description, putting the model's value back in the
                            // editor.
                            if (command.Result != null
                                && command.Result.Fault != null
                                && command.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                            {
                                RemoveValidationErrors("Description");

                                RaiseViewModelPropertyChanged<string>(() => Description);
                            }
                        });

                    command.PostInvocationCompleteHandleBusyStatus(() =>
                        {
                            IsBusy = false;
                        });
                }
            }
        }

        public bool AllowOnlyDrop
        {
            get
            {
                return allowOnlyDrop;
            }
            set
            {
                if (allowOnlyDrop != value)
                {
                    allowOnlyDrop = value;
                    RaiseViewModelPropertyChanged<bool>(() => AllowOnlyDrop);
                }
            }
        }

        public bool AllowFacetReorder { get; set; }

        public string ActionName { get; set; }

        public ICommand PreviewKeyDownCommand { get; set; }
        public ICommand GridViewRowPreviewMouseDownCommand { get; set; }
        public ICommand GridViewRowPreviewMouseUpCommand { get; set; }

        /// <summary>
        /// Binds the facet collection to this container and announces ProjectFacets so that a bound
        /// grid reloads. It then clears AssignmentInProgress, which marks the assignment as
        /// finished from the view's side.
        /// </summary>
        public void LoadFacets()
        {
            ProjectFacets.SetContainer(this);

            RaiseViewModelPropertyChanged<VirtualProjectFacetsCollection>(() => ProjectFacets);

            AssignmentInProgress = false;
        }

        /// <summary>
        /// Reordering is switched off before the facets are disposed. AllowOnlyDrop is cleared
        /// last, after base cleanup, so its change notice is raised last.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            AllowFacetReorder = false;

            ProjectFacets.Dispose();

            base.CleanUpmanagedResources();

            AllowOnlyDrop = false;
        }
        #endregion

        #region Overridden Methods
        public override string ConfirmationMessage()
        {
            return string.Format(CultureInfo.CurrentCulture, TextResources.DeleteConfirmationMessage, DisplayTypeName);
        }

        /// <summary>
        /// With Identifier "C1" this gives "C1: " followed by the ActionDelete text.
        /// </summary>
        public override string ConfirmationTitle()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0}: {1}", Identifier, TextResources.ActionDelete);
        }

        /// <summary>
        /// ActionName is set by Generate and Regenerate. If it is still null, Identifier "C1" gives
        /// just "C1: ", because string.Format writes null as empty.
        /// </summary>
        protected override string ErrorMessageCaption()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0}: {1}", Identifier, ActionName);
        }

        public virtual bool CanShowProperty()
        {
            return true;
        }

        /// <summary>
        /// Only GenerationResult gets the message and summary handling. Any other result goes
        /// straight to the base method. ValidationResults must not be null, since its Count is
        /// read.
        /// </summary>
        protected override void OnInnerCommandCompleted(Result commandResult)
        {
            GenerationResult genResult = commandResult as GenerationResult;
            if (genResult != null)
            {
                List<ValidationResult> validationResults = genResult.ValidationResults;
                TrailSeverity severity = TrailSeverity.information;
                string message = string.Empty;
                StringBuilder detailedMessage = new StringBuilder();
                if (validationResults.Count > 0)
                {
                    // Each error message counts separately. Each warning message also counts, plus
                    // one per result that has an analyze warning and one per result that has a
                    // tag-start-digit warning. Analyze errors count once per result.
                    int errorCount = validationResults.Sum(r => r.ValidationErrorMessages.Count);
                    int warnigCount = validationResults.Sum(r => r.ValidationWarningMessages.Count)
                                      + validationResults.Count(result => !string.IsNullOrEmpty(result.AnalyzeWarningMessage))
                                      + validationResults.Count(result => !string.IsNullOrEmpty(result.TagStartDigitWarningMessage));
                    var analyzeErrorMessage = validationResults.Count(result => !string.IsNullOrEmpty(result.AnalyzeErrorMessage));
                    MessageBoxImage messageBoxImage = MessageBoxImage.Asterisk;
                    // Errors outrank warnings. For example, one result with one error message plus
                    // another with only an analyze warning gives error severity and the Hand icon.
                    // No errors and no warnings keep information and the Asterisk icon.
                    if (errorCount + analyzeErrorMessage > 0)
                    {
                        severity = TrailSeverity.error;
                        messageBoxImage = MessageBoxImage.Hand;
                    }
                    else if (warnigCount > 0)
                    {
                        severity = TrailSeverity.warning;
                        messageBoxImage = MessageBoxImage.Exclamation;
                    }

                    detailedMessage = ValidationMessageFormatter.GetDetailedMessage(validationResults, false);

                    // Only the first matching branch shows a box, in the order validation errors,
                    // analyze errors, warnings, information. When nothing matches, no box appears
                    // and message stays empty.
                    if (validationResults.Any(error => error.ValidationErrorMessages.Any()))
                    {
                        message = ProjectTextResources.GenerationFailed;
                        // Dispatcher.Invoke runs the box on the UI thread and waits for the
                        // delegate to return before the summary below is saved.
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(Frame,
                                Resources.ProjectTextResources.GenerationFailed,
                                detailedMessage.ToString(),
                                ErrorMessageCaption(),
                                IconResourceKey,
                                MessageBoxButton.OK,
                                messageBoxImage));
                    }
                    else if (validationResults.Any(error => !string.IsNullOrEmpty(error.AnalyzeErrorMessage)))
                    {
                        message = ProjectTextResources.GenerationCompletedWithAnalyzeError;
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(Frame,
                                Resources.ProjectTextResources.GenerationCompletedWithAnalyzeError,
                                detailedMessage.ToString(),
                                ErrorMessageCaption(),
                                IconResourceKey,
                                MessageBoxButton.OK,
                                messageBoxImage));
                    }
                    else if (validationResults.Any(warning => warning.ValidationWarningMessages.Any()
                        || !string.IsNullOrEmpty(warning.TagStartDigitWarningMessage)
                        || !string.IsNullOrEmpty(warning.AnalyzeWarningMessage)))
                    {
                        message = ProjectTextResources.GenerationCompletedWithWarning;
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                                Frame,
                                Resources.ProjectTextResources.GenerationCompletedWithWarning,
                                detailedMessage.ToString(),
                                ErrorMessageCaption(),
                                IconResourceKey,
                                MessageBoxButton.OK,
                                messageBoxImage));
                    }
                    else if (validationResults.Any(information => information.InformationMessage.Any()))
                    {
                        message = ProjectTextResources.GenerationCompletedSuccessfully;
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                                Frame,
                                Resources.ProjectTextResources.GenerationCompletedSuccessfully,
                                detailedMessage.ToString(),
                                ErrorMessageCaption(),
                                IconResourceKey,
                                MessageBoxButton.OK,
                                messageBoxImage));
                    }

                }
                // Runs only when Frame is set. Model must be an Entity for the Key cast. An empty
                // message becomes "<ActionName> Completed Successfully", which is also the text
                // used when ValidationResults is empty.
                Frame?.DomainObjectService.ExecuteCommand(
                     new SaveLastActionSummary
                     {
                         Severity = severity,
                         Key = ((Entity)Model).Key.ToString(),
                         Message = !String.IsNullOrEmpty(message) ? message : ActionName + " Completed Successfully",
                         DetailedMessage = detailedMessage.ToString(),
                         Action = ActionName,
                         Target = Model,
                     });
            }
            base.OnInnerCommandCompleted(commandResult);
        }

        /// <summary>
        /// GenerationFault is checked first and matches subclasses too. It is shown and recorded
        /// with its own message. COMInteropFault goes to HandleComInteropFault, and every other
        /// fault goes to the general overload under the "Project" category.
        /// </summary>
        protected override void HandleFault(Result commandResult)
        {

            if (commandResult.Fault is GenerationFault)
            {
                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                    Frame,
                    Resources.ProjectTextResources.GenerationFailed,
                    commandResult.Fault.Message,
                    ErrorMessageCaption(),
                    IconResourceKey,
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);

                Frame?.DomainObjectService.ExecuteCommand(new SaveLastActionSummary
                    {
                        Severity = TrailSeverity.error,
                        Key = ((Entity)Model).Key.ToString(),
                        Message = Resources.ProjectTextResources.GenerationFailed,
                        DetailedMessage = commandResult.Fault.Message,
                        Action = ActionName,
                        Target = Model,
                    });
            }
            else if (((commandResult.Fault as COMInteropFault) != null))
            {
                HandleComInteropFault(commandResult.Fault as COMInteropFault);
            }
            else
            {
                HandleFault(commandResult, ErrorMessageCaption(), "Project");

            }
        }

        /// <summary>
        /// Handle COM interop fault.
        /// </summary>
        protected void HandleComInteropFault(COMInteropFault comInteropFault)
        {
            ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(Frame,
                                                                                        Resources.ProjectTextResources.GenerationFailed,
                                                                                        comInteropFault.Message,
                                                                                        ErrorMessageCaption(),
                                                                                        IconResourceKey,
                                                                                        MessageBoxButton.OK,
                                                                                        MessageBoxImage.Hand);

            Frame?.DomainObjectService.ExecuteCommand(new SaveLastActionSummary
            {
                Severity = TrailSeverity.error,
                Key = ((Entity)Model).Key.ToString(),
                Message = Resources.ProjectTextResources.GenerationFailed,
                DetailedMessage = comInteropFault.Message,
                Action = ActionName,
                Target = Model,
            });
        }

        /// <summary>
        /// Passes no callback, so completion goes only to OnInnerCommandCompleted.
        /// </summary>
        public virtual Result Execute(UserCommand innerCommand)
        {
            return ExecuteCommand(innerCommand, null);
        }

        /// <summary>
        /// Runs the command on the server: its feedback goes to ProcessCommandFeedback, its faults to HandleFault, its
        /// result to the callback and to OnInnerCommandCompleted.
        /// </summary>
        protected Result ExecuteCommand(UserCommand innerCommand, Action<Result> proceedWithResultCallback)
        {
            CommandInvocation invocation = ExecuteServerCommand(innerCommand);
            invocation.Subscribe(ProcessCommandFeedback);
            invocation.HandleFaults(HandleFault);
            // The caller's callback runs before OnInnerCommandCompleted, so it sees the result
            // before the message boxes appear and the summary is saved.
            invocation.ProceedWith(result =>
                {
                    proceedWithResultCallback?.Invoke(result);
                    OnInnerCommandCompleted(result);
                });
            // Returns whatever Result the invocation holds at this point, right after the handlers
            // are attached.
            return invocation.Result;
        }

        public virtual Result Regenerate(UserCommand innerCommand)
        {

            // Set before executing so that captions and summaries name the action. It stays set
            // after the command ends.
            ActionName = ProjectTextResources.Regenerate;
            return Execute(innerCommand);
        }

        public virtual Result Generate(UserCommand innerCommand)
        {
            ActionName = ProjectTextResources.Generate;
            return Execute(innerCommand);
        }

        #endregion

        #region CommandWork

        /// <summary>
        /// The check is for Control alone, so Ctrl+Shift+A is let through. Marking Ctrl+A handled
        /// here stops it from going further in the normal key routing.
        /// </summary>
        private void OnPreviewKeyCommand(KeyEventArgs e)
        {
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.A)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// With Control held nothing changes, which leaves Ctrl-click to toggle. A press on a row
        /// whose item is already selected keeps the current selection, so a drag or a context menu
        /// acts on the whole group. Otherwise all loaded facets are unselected.
        /// </summary>
        private void OnGridViewRowPreviewMouseDownCommand(MouseEventArgs e)
        {
            
            if ((Keyboard.Modifiers & ModifierKeys.Control) != ModifierKeys.Control)
            {
                if (e.RightButton == MouseButtonState.Pressed || e.LeftButton == MouseButtonState.Pressed)
                {
                    // e.Source must be a FrameworkElement, or this cast throws.
                    var selectedItem = ((FrameworkElement)e.Source).DataContext as ISelectableItem;

                    if (selectedItem != null && selectedItem.IsSelected)
                    {
                        return;
                    }
                }

                ProjectFacets.UnselectLoadedItems();
            }
        }

        /// <summary>
        /// The modifier check compares for equality. Control alone or Shift alone skips this, but
        /// Control+Shift together differs from both and falls into single selection. The args must
        /// be MouseButtonEventArgs for the cast.
        /// </summary>
        private void OnGridViewRowPreviewMouseUpCommand(MouseEventArgs e)
        {
            if (Keyboard.Modifiers != ModifierKeys.Control
                  && Keyboard.Modifiers != ModifierKeys.Shift
                  && ((MouseButtonEventArgs)e).ChangedButton == MouseButton.Left)
            {
                // Clearing first and then selecting the clicked row's item leaves exactly that one
                // item selected among the loaded facets.
                ProjectFacets.UnselectLoadedItems();

                var selectedItem = ((FrameworkElement)e.Source).DataContext as ISelectableItem;

                if (selectedItem != null)
                {
                    selectedItem.IsSelected = true;
                }
            }
        }
        #endregion


        #region ISelectableItemContainer Methods

        /// <summary>
        /// Returns a new empty list on each call, so callers may change it freely.
        /// </summary>
        public IList<ISelectableItem> ExcludedItems()
        {
            return new List<ISelectableItem>();
        }

        /// <summary>
        /// The Where predicate ignores the item and tests only Filtered. In select-all mode the
        /// result is therefore either every ISelectableItem in SourceCollection or none at all.
        /// </summary>
        public IList<ISelectableItem> FilteredItems()
        {
            if (!SelectAllMode)
            {
                return new List<ISelectableItem>();
            }
            else
            {
                return this.ProjectFacets.SourceCollection.OfType<ISelectableItem>()
                    .Where<ISelectableItem>(item => this.Filtered).ToList();

            }
        }

        #endregion

        public virtual bool AutoAssignFacets
        {
            get { return false; }
        }

        /// <summary>
        /// The container is the view model itself, since it implements ISelectableItemContainer.
        /// </summary>
        public ISelectableItemContainer Container
        {
            get { return this; }
        }

        public virtual bool CanCreateInstances
        {
            get { return false; }
        }

        public virtual bool CanPaste
        {
            get { return false; }
        }

        #region ISelectableItem Members

        /// <summary>
        /// The explicit implementation forwards to the base IsSelected, so selection set through
        /// the interface and through the base class stays the same value.
        /// </summary>
        bool ISelectableItem.IsSelected
        {
            get
            {
                return base.IsSelected;
            }
            set
            {
                base.IsSelected = value;
            }
        }

        #endregion
    }
}
