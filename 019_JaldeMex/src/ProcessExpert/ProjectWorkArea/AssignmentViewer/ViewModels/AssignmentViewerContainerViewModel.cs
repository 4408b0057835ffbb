/*
 * Backs one container row in the assignment viewer: it holds the row's identifier, new/existing
 * state, path type, checkbox and error/validity state, and raises change notifications for the
 * view. The constructor seeds everything from a ContainerInformation, and it sets
 * skipIdentifierValidation around the first Identifier assignment so that the precomputed validity
 * result is shown instead of running ValidateContainerIdentifier. Afterwards, changes to the
 * checkbox, error mode or blank flag call back into the parent
 * AssignmentViewerViewModel.EnableDisableOkButtton, which recomputes the dialog's OK button from
 * all rows. Identifier, SelectedPathType, Validity, Comment and IsBlankContainer are linked:
 * setting one of them can reset the others.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentViewer.ViewModels
{
    /// <summary>
    /// Class that identifies a ViewModel for Assignment viewer specific container.
    /// </summary>
    public class AssignmentViewerContainerViewModel : InteractiveViewModelBase, IDataErrorInfo, INotifyDataErrorInfo, IRenamable
    {
        #region Private Data.
        /// <summary>
        /// Gets or sets the variables for IDataErrorinfo actions.
        /// </summary>
        private string oldContainerIdentifierValue;
        /// <summary>
        /// Current identifier text; the Identifier setter copies the previous value into
        /// oldContainerIdentifierValue before overwriting this, so the two can be compared.
        /// </summary>
        private string containerIdentifier;
        /// <summary>
        /// True only while the constructor assigns Identifier; it makes the setter use the validity
        /// already stored on containerInformation rather than calling ValidateContainerIdentifier.
        /// </summary>
        private bool skipIdentifierValidation = false;
        private string containerStateString;
        /// <summary>
        /// Drives which task-type control is visible; see the ContainerState setter.
        /// </summary>
        private ContainerState containerState;

        private string pathType;
        /// <summary>
        /// Path choices offered to the user; replaced by reference, see PathsList.
        /// </summary>
        private List<string> pathList;
        /// <summary>
        /// Starts unset; only a change away from an already non-blank value counts as a user change
        /// in the SelectedPathType setter.
        /// </summary>
        private string selectedPathType;
        private bool isChechBoxVisible;
        private bool isTaskTypeComboBoxVisible;
        private bool isTaskTypeTextBlockVisible = false;
        private bool isContainerCheckBoxChecked;
        private bool isEditNewContainerCell;
        private bool isHitTestVisibleOnTreeRow;
        private bool isTaskTypeEditable;
        /// <summary>
        /// Read by the IDataErrorInfo indexer and by the parent when it decides whether OK can be
        /// enabled.
        /// </summary>
        private bool isInErrorMode;
        private string errorTooltip;
        private bool isChildIdentifierTemplate;
        /// <summary>
        /// Validity and comment are set as a pair: Invalid/Unknown carry an explanatory comment,
        /// and Valid carries an empty one.
        /// </summary>
        private Validity validity;
        private string comment;
        #endregion

        #region Public Data.
        /// <summary>
        /// Not set by the constructor, so every ?.EnableDisableOkButtton call made during
        /// construction does nothing; the parent must assign this for row changes to update its OK
        /// button.
        /// </summary>
        public AssignmentViewerViewModel ParentViewModel { get; set; }
        #endregion

        #region Commands

        /// <summary>
        /// Created lazily on first access of TaskTypeSelectionChangeCommand and reused afterwards.
        /// </summary>
        private RelayCommand<SelectionChangedEventArgs> taskTypeChangedCommand;

        /// <summary>
        /// Gets the Task type command.
        /// </summary>
        public RelayCommand<SelectionChangedEventArgs> TaskTypeSelectionChangeCommand
        {
            get
            {
                taskTypeChangedCommand = taskTypeChangedCommand ?? new RelayCommand<SelectionChangedEventArgs>(TaskTypeSelectionChanged);
                return taskTypeChangedCommand;
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets or sets the container identifier or container name.
        /// </summary>
        public string Identifier
        {
            get
            {
                return this.containerIdentifier;
            }

            set
            {
                // The previous value is captured first because both reset rules below compare old
                // and new text.
                this.oldContainerIdentifierValue = this.containerIdentifier;
                this.containerIdentifier = value;
                // Clears a stored invalid result only when the text really changed from a
                // non-empty previous value. For example, with Comment "duplicate", Validity
                // Invalid, old "A" and new "B", the comment is emptied, Validity becomes Valid,
                // and IsBlankContainer=false notifies the parent.
                if (!string.IsNullOrEmpty(this.Comment) && (this.Validity == Validity.Invalid) && !string.IsNullOrEmpty(this.oldContainerIdentifierValue) && !this.containerIdentifier.Equals(this.oldContainerIdentifierValue))
                {
                    this.Comment = string.Empty;
                    this.Validity = Validity.Valid;
                    this.IsBlankContainer = false;
                }

                // Unknown is the state that IsBlankContainer=true leaves behind. For example, if
                // the old text is "" and the new text is "X", the rule above is skipped because
                // the old value is empty, but this one clears the blank flag and makes the row
                // Valid.
                if (!this.containerIdentifier.Equals(this.oldContainerIdentifierValue) && this.Validity == Validity.Unknown)
                {
                    this.IsBlankContainer = false;
                }

                // Only during construction and for non-blank names: this copies IsIdentifierValid
                // and its message from containerInformation into the error state. Blank names and
                // all later edits go through ValidateContainerIdentifier instead.
                if (this.skipIdentifierValidation && !containerInformation.IsBlankContainerName)
                {
                    this.ShowIdentifierValidationError(containerInformation.IsIdentifierValid, containerInformation.IdentifierValidityErrorMessage);
                }
                else
                {
                    this.ValidateContainerIdentifier();
                }

                this.RaiseViewModelPropertyChanged("Identifier");
            }
        }

        /// <summary>
        /// Gets or sets the container state as string .
        /// </summary>
        [RaisePropertyChanged]
        public string ContainerStateString
        {
            get
            {
                return this.containerStateString;
            }

            set
            {
                if (this.containerStateString == value)
                {
                    return;
                }

                this.containerStateString = value;
                this.RaiseViewModelPropertyChanged("ContainerStateString");
            }
        }

        public ContainerState ContainerState
        {
            get
            {
                return containerState;
            }
            set
            {
                // Stored before the branches because they read the ContainerState property.
                containerState = value;
                // Visibility rules: New and not hidden shows the combo box. Existing shows the
                // text block unless the path type is hidden, in which case neither control shows.
                // Any other state shows the text block when hidden and the combo box otherwise.
                if (ContainerState == ContainerState.New && !this.isHidePathType)
                {
                    IsTaskTypeComboBoxVisible = true;
                    IsTaskTypeTextBlockVisible = false;
                }
                else if (ContainerState == ContainerState.Existing)
                {
                    IsTaskTypeComboBoxVisible = false;
                    IsTaskTypeTextBlockVisible = this.isHidePathType ? false : true;
                }
                else
                {
                    if (this.isHidePathType)
                    {
                        IsTaskTypeComboBoxVisible = false;
                        IsTaskTypeTextBlockVisible = true;
                    }
                    else
                    {
                        IsTaskTypeComboBoxVisible = true;
                        IsTaskTypeTextBlockVisible = false;
                    }
                }

                // Raised unconditionally, because the property setters above skip notification
                // when the value did not change.
                this.RaiseViewModelPropertyChanged("IsTaskTypeComboBoxVisible");
                this.RaiseViewModelPropertyChanged("IsTaskTypeTextBlockVisible");
                // Keeps the string form in sync; its setter raises a notification only when the
                // text differs.
                ContainerStateString = containerState.ToString();
            }
        }
        /// <summary>
        /// Set once by the constructor from HidePathList; it must be assigned before
        /// ContainerState, whose setter reads it.
        /// </summary>
        private bool isHidePathType { get; set; }
        /// <summary>
        /// Gets or sets the Type of Path.
        /// </summary>
        public string BasePathType
        {

            get
            {
                return this.pathType;
            }

            set
            {

                // No equality guard, so every assignment raises a notification.
                this.pathType = value;
                this.RaiseViewModelPropertyChanged("BasePathType");
            }
        }
        /// <summary>
        /// Gets or sets the PathsList
        /// </summary>
        [RaisePropertyChanged]
        public List<string> PathsList
        {
            get
            {
                return this.pathList;
            }

            set
            {
                // This is a reference comparison: assigning the same list instance with altered
                // contents raises no notification.
                if (this.pathList != value)
                {
                    this.pathList = value;
                    this.RaiseViewModelPropertyChanged("PathsList");
                }
            }
        }
        /// <summary>
        /// Gets or sets the SelectedPathType
        /// </summary>
        public string SelectedPathType
        {
            get
            {
                return this.selectedPathType;
            }

            set
            {
                // For example, null to "X" is initial population and is not a user change; "X" to
                // "Y" is a user change.
                bool isUserRegisteredChange = false;
                if (!string.IsNullOrWhiteSpace(this.selectedPathType) && this.selectedPathType != value)
                {
                    isUserRegisteredChange = true;
                }
                this.selectedPathType = value;
                if (isUserRegisteredChange)
                {
                    // This reassigns the unchanged identifier to rerun validation for the new path
                    // type. Because old and new text are equal, the reset rules do not fire; only
                    // validation and the Identifier notification run.
                    Identifier = this.containerIdentifier;
                }
                this.RaiseViewModelPropertyChanged("SelectedPathType");
            }
        }
        /// <summary>
        /// Gets or Sets ischecvisible.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsCheckBoxVisible
        {
            get
            {
                return this.isChechBoxVisible;
            }

            set
            {
                if (this.isChechBoxVisible != value)
                {
                    this.isChechBoxVisible = value;
                    this.RaiseViewModelPropertyChanged("IsCheckBoxVisible");
                }
            }
        }
        /// <summary>
        /// Gets or sets the flag isfTaskTypeComboBox visible
        /// </summary>
        [RaisePropertyChanged]
        public bool IsTaskTypeComboBoxVisible
        {
            get
            {
                return this.isTaskTypeComboBoxVisible;
            }

            set
            {
                if (this.isTaskTypeComboBoxVisible != value)
                {
                    this.isTaskTypeComboBoxVisible = value;
                    this.RaiseViewModelPropertyChanged("IsTaskTypeComboBoxVisible");
                }
            }
        }

        /// <summary>
        /// Gets or sets the isTaskTypeTextBlockVisible property.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsTaskTypeTextBlockVisible
        {
            get
            {
                return this.isTaskTypeTextBlockVisible;
            }

            set
            {
                if (this.isTaskTypeTextBlockVisible != value)
                {
                    this.isTaskTypeTextBlockVisible = value;
                    this.RaiseViewModelPropertyChanged("IsTaskTypeTextBlockVisible");
                }
            }
        }
        /// <summary>
        /// Gets or sets the containers checkbox is checked.
        /// </summary>
        public bool ContainerCheckBoxChecked
        {
            get
            {
                return this.isContainerCheckBoxChecked;
            }

            set
            {
                // No equality guard, so every assignment, including a repeat, makes the parent
                // recompute OK.
                this.isContainerCheckBoxChecked = value;
                this.RaiseViewModelPropertyChanged("ContainerCheckBoxChecked");
                // The parent disables OK when any checked row is in error or blank, or when no row
                // is checked. It ignores this call while it is still loading.
                this.ParentViewModel?.EnableDisableOkButtton();

            }
        }

        /// <summary>
        /// Gets or Sets isEditNewContainerCell.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsEditNewContainerCell
        {
            get
            {
                return this.isEditNewContainerCell;
            }

            set
            {
                if (this.isEditNewContainerCell != value)
                {
                    this.isEditNewContainerCell = value;
                    this.RaiseViewModelPropertyChanged("IsEditNewContainerCell");
                }
            }
        }

        /// <summary>
        /// Gets or sets the IsHitTestVisibleOnTreeRow property.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsHitTestVisibleOnTreeRow
        {
            get
            {
                return this.isHitTestVisibleOnTreeRow;
            }

            set
            {
                if (this.isHitTestVisibleOnTreeRow != value)
                {
                    this.isHitTestVisibleOnTreeRow = value;
                    this.RaiseViewModelPropertyChanged("IsHitTestVisibleOnTreeRow");
                }
            }
        }

        /// <summary>
        /// Gets or sets the IsTaskTypeEditable property.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsTaskTypeEditable
        {
            get
            {
                return this.isTaskTypeEditable;
            }

            set
            {
                if (this.isTaskTypeEditable != value)
                {
                    this.isTaskTypeEditable = value;
                    this.RaiseViewModelPropertyChanged("IsTaskTypeEditable");
                }
            }
        }
        /// <summary>
        /// Gets or sets the Facet viewmodel member variable.
        /// </summary>
        public ObservableCollection<InstanceFacetViewModel> FacetViewModelList { get; set; }

        /// <summary>
        /// Gets or sets the ContainerInformation member variable.
        /// </summary>
        public ContainerInformation containerInformation { get; set; }
        /// <summary>
        /// Gets or sets the ContainersPaneViewModel member variable.
        /// </summary>
        public ContainersPaneViewModel ContainersPaneViewModel { get; set; }

        /// <summary>
        /// Gets or sets the IsInErrorMode property.
        /// </summary>
        public bool IsInErrorMode
        {
            get
            {
                return this.isInErrorMode;
            }

            set
            {
                // The same unconditional parent refresh as for the checkbox, so a row entering or
                // leaving error mode updates OK immediately.
                this.isInErrorMode = value;
                RaiseViewModelPropertyChanged("IsInErrorMode");
                this.ParentViewModel?.EnableDisableOkButtton();
            }
        }

        /// <summary>
        /// Gets or Sets the ErrorTool tip property.
        /// </summary>
        [RaisePropertyChanged]
        public string ErrorTooltip
        {
            get
            {
                return this.errorTooltip;
            }

            set
            {
                if (this.errorTooltip == value)
                {
                    return;
                }

                this.errorTooltip = value;
                this.RaiseViewModelPropertyChanged("ErrorTooltip");
            }
        }

        /// <summary>
        /// Gets or Sets the isChildIdentifierTemplate property.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsChildIdentifierTemplate
        {
            get
            {
                return this.isChildIdentifierTemplate;
            }

            set
            {
                if (this.isChildIdentifierTemplate != value)
                {
                    this.isChildIdentifierTemplate = value;
                    this.RaiseViewModelPropertyChanged("IsChildIdentifierTemplate");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Validity.
        /// </summary>
        [RaisePropertyChanged]
        public Validity Validity
        {
            get
            {
                return this.validity;
            }

            set
            {
                if (this.validity != value)
                {
                    this.validity = value;
                    this.RaiseViewModelPropertyChanged("Validity");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Comment.
        /// </summary>
        [RaisePropertyChanged]
        public string Comment
        {
            get
            {
                return this.comment;
            }

            set
            {
                if (this.comment == value)
                {
                    return;
                }

                this.comment = value;
                this.RaiseViewModelPropertyChanged("Comment");
            }
        }

        /// <summary>
        /// Backing field for IsBlankContainer; see its setter for the Validity and Comment it
        /// forces.
        /// </summary>
        private bool isBlankContainer;
        public bool IsBlankContainer
        {
            get
            {
                return this.isBlankContainer;
            }

            set
            {
                this.isBlankContainer = value;
                // true forces Validity Unknown with the empty-name message; false forces Valid
                // with an empty comment, overwriting any Invalid result.
                if (this.IsBlankContainer)
                {
                    this.Validity = Validity.Unknown;
                    this.Comment = "Container name is empty. Please give valid container name";
                }
                else
                {
                    this.Validity = Validity.Valid;
                    this.Comment = "";
                }
                // Raised explicitly, because the Validity setter stays silent when the value is
                // already equal.
                this.RaiseViewModelPropertyChanged("Validity");
                this.RaiseViewModelPropertyChanged("IsBlankContainer");
                ParentViewModel?.EnableDisableOkButtton();
            }
        }
        /// <summary>
        /// Gets or sets the IsEditing property.
        /// </summary>
        public bool IsEditing { get; set; }

        /// <summary>
        /// Gets or sets the CancelEditing property.
        /// </summary>
        public bool CancelEditing { get; set; }

        #endregion

        #region Constructor
        /// <summary>
        /// Builds the row from containerInformation. The order of the assignments below matters
        /// because several setters read state set by earlier ones.
        /// </summary>
        public AssignmentViewerContainerViewModel(IViewFrame frame, ContainerInformation containerInformation, ContainersPaneViewModel containersPaneViewModel)
            : base(frame)
        {

            this.ContainersPaneViewModel = containersPaneViewModel;
            this.containerInformation = containerInformation;
            // Must come before ContainerState so the visibility rules see the hide flag.
            this.isHidePathType = containerInformation.HidePathList;
            // ParentViewModel is still null here, so the setter's parent refresh does nothing.
            this.IsInErrorMode = false;
            this.ContainerState = containerInformation.ContainerState;
            // Makes the next Identifier assignment use containerInformation's validity result.
            this.skipIdentifierValidation = true;
            this.Identifier = containerInformation.Identifier;
            this.IsCheckBoxVisible = true;
            this.PathsList = containerInformation.PathList;
            this.BasePathType = containerInformation.SelectedPathType;
            // Assigned after Identifier, so the blank flag from containerInformation decides the
            // final Validity and Comment, whatever the Identifier setter did.
            this.IsBlankContainer = containerInformation.IsBlankContainerName;
            FacetViewModelList = new ObservableCollection<InstanceFacetViewModel>();
            this.IsHitTestVisibleOnTreeRow = true;
            this.IsChildIdentifierTemplate = false;
            // Only the first facet's Instance type is checked. If it is not an
            // ApplicationInstance, FacetViewModelList stays empty and the parent later sends no
            // target facet keys for this row.
            if (containerInformation.Facets.Any() && containerInformation.Facets.First().Instance is ApplicationInstance)
            {
                foreach (InstanceFacet facet in containerInformation.Facets)
                {
                    FacetViewModelList.Add(new InstanceFacetViewModel(facet, containersPaneViewModel.ProjectInformation, this.Frame, isSubscriptionRequired:false));
                }
            }
            // From here on, Identifier edits go through ValidateContainerIdentifier.
            this.skipIdentifierValidation = false;
        }
        #endregion

        #region IDataErrorinfo members

        /// <summary>
        /// Gets the error.
        /// </summary>
        public string Error
        {
            get
            {
                // Returns an empty string rather than null when there is no tooltip.
                if (string.IsNullOrEmpty(this.ErrorTooltip))
                {
                    return string.Empty;
                }

                return this.ErrorTooltip;
            }
        }

        /// <summary>
        /// Gets the specified property name.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>Property Name.</returns>
        public string this[string propertyName]
        {
            get
            {
                // Only Identifier reports an error, and only while in error mode with a non-empty
                // tooltip; every other property reads as valid.
                if (propertyName == "Identifier" && this.IsInErrorMode && !string.IsNullOrEmpty(this.ErrorTooltip))
                {
                    return ErrorTooltip;
                }

                return string.Empty;
            }
        }

        #endregion



        #region TaskTypeData
        /// <summary>
        /// Handles The task type combo box selection changed event.
        /// </summary>
        /// <param name="obj">The corresponding Object</param>
        private void TaskTypeSelectionChanged(SelectionChangedEventArgs obj)
        {
        }
        /// <summary>
        /// Filter supported and enabled facets only.
        /// </summary>
        /// <param name="obj">facet view model list</param>
        /// <returns>A value of whether the facet is supported or enabled</returns>
        private bool OnFilterFacet(object obj)
        {
            // A filter predicate: non-InstanceFacetViewModel items return false, and facets pass
            // only when both enabled and supported.
            InstanceFacetViewModel instanceFacetViewModel = obj as InstanceFacetViewModel;
            return (instanceFacetViewModel != null && instanceFacetViewModel.IsEnabled && instanceFacetViewModel.IsSupported);
        }
        #endregion

        #region Validations.
        /// <summary>
        /// Validate the container identifier.
        /// </summary>
        /// <returns>True for valid container identifier.</returns>
        public virtual bool ValidateContainerIdentifier()
        {
            // The base implementation accepts every identifier and changes no state; the
            // Identifier setter ignores the return value.
            return true;
        }

        /// <summary>
        /// Shows the identifier validation error.
        /// </summary>
        /// <param name="isValid">Container identifier is valid.</param>
        /// <param name="errorMessage">The error message to be displayed.</param>
        public void ShowIdentifierValidationError(bool isValid, string errorMessage)
        {
            // An invalid result puts the row into error mode with the message and opens the
            // identifier cell for editing. A valid result clears all three.
            if (!isValid)
            {
                // This setter also notifies the parent, so OK is recomputed before the tooltip is
                // set.
                this.IsInErrorMode = true;
                this.ErrorTooltip = errorMessage;
                IsEditNewContainerCell = true;
                // Explicit notifications cover the case where the guarded setters saw no change.
                this.RaiseViewModelPropertyChanged("IsEditNewContainerCell");
                this.RaiseViewModelPropertyChanged("IsInErrorMode");
                this.RaiseViewModelPropertyChanged("ErrorTooltip");
                return;
            }

            this.IsInErrorMode = false;
            this.ErrorTooltip = string.Empty;
            IsEditNewContainerCell = false;
            this.RaiseViewModelPropertyChanged("IsEditNewContainerCell");
            this.RaiseViewModelPropertyChanged("IsInErrorMode");
            this.RaiseViewModelPropertyChanged("ErrorTooltip");
        }
        #endregion

        #region IRenamable methods
        /// <summary>
        /// Renames this container.
        /// </summary>
        public void Rename()
        {
            // Queued on the dispatcher at background priority, so it runs after the current UI
            // work. Only New containers enter edit mode; other states do nothing.
            DispatchHelper.DispatcherQueueBackground(() =>
            {
                if (this.ContainerState == ContainerState.New)
                {
                    this.IsEditing = true;
                    IsEditNewContainerCell = true;
                    this.RaiseViewModelPropertyChanged("IsEditNewContainerCell");
                }
            });
        }

        /// <summary>
        /// Determines whether this container can be renamed.
        /// </summary>
        /// <returns>Tuple with CanRename, CanBeginEdit in rename.</returns>
        public Tuple<bool, bool> CanRename()
        {
            // The first item is always true; the second, which allows editing to begin, is true
            // only for New containers.
            bool isNewContainer = this.ContainerState == ContainerState.New;
            return new Tuple<bool, bool>(true, isNewContainer);
        }

        /// <summary>
        /// Cancels the rename with given property name.
        /// </summary>
        /// <param name="propertyName">Name of the property to be renamed.</param>
        public void CancelRename(string propertyName)
        {
        }

        #endregion
    }
}
