/*
 * Holds one row of the duplicate-template dialog: a template, its chosen action (None, Duplicate
 * or Replace), the proposed new identifier, version and save locations, and its child rows. Rows
 * form a tree through Dependencies and ParentTemplate, and the parent dialog also keeps them in
 * the flat AllDependencies list. Changing Action moves the row and its parent or children through
 * proposing, replacing and relocking steps. Identifier, version and location setters check input
 * locally first and then start server queries whose results are marshalled back to the UI
 * dispatcher. Flags such as proposingNewIdVersion, skipEmptyIdVersionValidation,
 * skipLocationValidation and replacingTemplate decide how much validation each setter runs, and
 * ToCatalogElement writes the finished tree out as catalog XML.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Templatization.Queries;
using Threading = System.Windows.Threading;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using System.Globalization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using System.Windows.Interactivity;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.Utilities.AttachedBehaviors;
using JaldeMex.ProcessExpert.Utilities.Tree;
using JaldeMex.ProcessExpert.ClientEssentials.UiFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.TreeViewHelpers;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Repository;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Application = System.Windows.Application;
    /// <summary>
    ///  Represents the view-model for duplicate template
    /// </summary>
    public class DuplicateTemplateViewModel : InteractiveViewModelBase, IDesignedObject, ITreeViewItemViewModel, IGridColumnAsyncEditable
    {
        #region member Variables

        /// <summary>
        /// Keys for validation errors and change notifications. In this class, identifier errors
        /// are recorded under NewIdentifierWithoutPrefixSuffix rather than NewIdentifier, so the
        /// editable column shows them; NewIdentifierPropertyName is only used to raise change
        /// notifications.
        /// </summary>
        private const string NewIdentifierPropertyName = "NewIdentifier";
        private const string NewIdentifierWithoutPrefixSuffixPropertyName = "NewIdentifierWithoutPrefixSuffix";
        private const string NewVersionPropertyName = "NewVersion";
        private const string LocationsPropertyName = "FullLocationsName";

        /// <summary>
        /// Records the action the row had at the moment it was switched to Replace. A cancelled or
        /// rejected template browser uses it to fall back to Duplicate or None.
        /// </summary>
        private DuplicateActionType action = DuplicateActionType.None;
        private DuplicateActionType previousActionBeforeReplace = DuplicateActionType.None;
        private string fontStyle = "Normal";
        private string fontWeight = "Normal";
        private string name;
        private string newVersion;
        /// <summary>
        /// The action before the current Action setter call. The setter compares against it in many
        /// branches and only updates it as its last statement, so inside the setter body it still
        /// holds the prior action.
        /// </summary>
        private DuplicateActionType oldAction;
        /// <summary>
        /// While true, validating an edited identifier asks the server to propose a matching
        /// version as well. It becomes false after the first successful version validation, so a
        /// version the user accepted is not overwritten by later identifier edits.
        /// </summary>
        private bool proposeNewVersionOnChangeOfIdentifier = true;
        private bool showingChildInterfaces;
        private string newIdentifier;
        private string proposedNewIdentifier;
        private string proposedNewVersion;
        private string fullLocationsName = string.Empty;
        /// <summary>
        /// Passed to SortedAdd whenever a child row is inserted into Dependencies, so rows added at
        /// load time and rows added when interfaces are shown use the same ordering.
        /// </summary>
        private TreeItemCollectionComparer comparer;
        private RelayCommand<SelectionChangedEventArgs> actionChangedCommand;
        /// <summary>
        /// Snapshots of NewIdentifier and NewVersion taken when switching to Replace. They are
        /// restored if the replacement is abandoned, and they are refreshed after each successful
        /// server validation.
        /// </summary>
        private string previousNewIdentifier;
        private string previousNewVersion;
        private string newIdentifierWithoutPrefixSuffix;
        /// <summary>
        /// True while this row is being set to Duplicate because one of its children was set to
        /// Duplicate or Replace. The Action setter uses it to keep the italic bold marking for such
        /// forced changes.
        /// </summary>
        private bool isSystemChange;
        /// <summary>
        /// Set while a changed dialog prefix or suffix is being reapplied. The asynchronous
        /// validation callbacks then report success or failure through
        /// HasErrorApplyingPrefixSuffixForIdentifier and HasErrorApplyingPrefixSuffixForVersion.
        /// </summary>
        private bool prefixSufixApplyInProgress;
        /// <summary>
        /// Static map from a location node's full path to its Group. It is shared by all rows, so a
        /// typed location path resolves against folders found by any row. Each constructor call
        /// replaces it with an empty dictionary.
        /// </summary>
        private static Dictionary<string, Group> allLocationGroupsMap;
        private RelayCommand saveLocationCommand;
        /// <summary>
        /// The prefix or suffix text and its kind that were last applied to NewIdentifier.
        /// RemoveLastIdentifierPrefixSuffix uses them to strip the old affix before a new one is
        /// added.
        /// </summary>
        private bool isPreviousStateIdentifierPrefix;
        private string previousIdentifierPrefixSuffix;
        /// <summary>
        /// Every SaveLocationViewModel this row creates is kept here so that
        /// ClearSaveLocationViewModels can dispose of them together.
        /// </summary>
        private List<SaveLocationViewModel> saveLocationsViewModels;

        /// <summary>
        /// Child rows shown under this row in the tree. Interface children are also placed here,
        /// but only while child interfaces are shown.
        /// </summary>
        private readonly SuspendableObservableCollection<DuplicateTemplateViewModel> dependencies =
            new SuspendableObservableCollection<DuplicateTemplateViewModel>();

        /// <summary>
        /// The template chosen in the Replace browser. It is kept so that its view-frame lock can
        /// be released when the action changes away from Replace.
        /// </summary>
        private BaseTemplate templateToReplaceBy;

        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        public string Id { get; set; }


        /// <summary>
        /// Gets or sets the value of child interfaces attach to item
        /// </summary>
        public List<DuplicateTemplateViewModel> InterfaceDependencies { get; set; }

        /// <summary>
        /// Occurs when a template with the new identifier and version already exists
        /// </summary>
        public static event System.Action TemplateAlreadyExistsValidationErrorOccuredEvent;

        #endregion member Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the DuplicateTemplateViewModel class.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="frame"></param>
        /// <param name="parentDialogViewModel">parent dialog view model</param>
        public DuplicateTemplateViewModel(object model, IViewFrame frame, DuplicateTemplateDialogViewModel parentDialogViewModel)
            : base(model, frame)
        {
            // The interface children are kept in their own list even while hidden, so that
            // ShowHideChildInterfaces can move them in and out of Dependencies.
            InterfaceDependencies = new List<DuplicateTemplateViewModel>();
            this.comparer = new TreeItemCollectionComparer(new System.ComponentModel.SortDescription { PropertyName = string.Empty });
            this.ParentDialogViewModel = parentDialogViewModel;
            // The location map is static, so this assignment empties it for every row, not only
            // for this instance.
            allLocationGroupsMap = new Dictionary<string, Group>();
            this.HasErrorApplyingPrefixSuffixForIdentifier = false;
            this.HasErrorApplyingPrefixSuffixForVersion = false;
        }
        #endregion Constructors

        #region property

        /// <summary>
        /// Gets or sets the loading data in property grid
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
                this.RaiseViewModelPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Gets or sets the font style of Action value
        /// </summary>
        public string ActionFontStyle
        {
            get
            {
                return this.fontStyle;
            }

            set
            {
                this.fontStyle = value;
                this.RaiseViewModelPropertyChanged("ActionFontStyle");
            }
        }

        /// <summary>
        /// Gets or sets the font weight of Action value
        /// </summary>
        public string ActionFontWeight
        {
            get
            {
                return this.fontWeight;
            }

            set
            {
                this.fontWeight = value;
                this.RaiseViewModelPropertyChanged("ActionFontWeight");
            }
        }

        /// <summary>
        /// Gets or sets the value all child or parent items actions are as per duplicate all requirement
        /// </summary>
        public bool IsSystemChange
        {
            get { return this.isSystemChange; }
            set { this.isSystemChange = value; this.RaiseViewModelPropertyChanged("IsSystemChange"); }
        }

        /// <summary>
        /// Gets the value of relay command on action selection changed
        /// </summary>
        public RelayCommand<SelectionChangedEventArgs> ActionSelectionChangeCommand
        {
            get
            {
                // The command is created on first access and reused afterwards, so bindings always
                // receive the same instance.
                return this.actionChangedCommand = this.actionChangedCommand ?? new RelayCommand<SelectionChangedEventArgs>(this.ActionSelectionChanged);
            }
        }

        #region Add Location

        /// <summary>
        /// Gets the value of save location command
        /// </summary>
        public System.Windows.Input.ICommand SaveLocationCommand
        {
            get
            {
                return this.saveLocationCommand ?? (this.saveLocationCommand = new RelayCommand(this.SaveLocationCommandExecute));
            }
        }

        /// <summary>
        /// Gets or sets the value of template end location
        /// </summary>
        public List<Group> Locations { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the template was removed during replace
        /// </summary>
        public bool RemovedDuringReplace { get; set; }

        /// <summary>
        /// Save location command execute event
        /// </summary>
        private void SaveLocationCommandExecute()
        {
            // Passing true in the second argument creates the dialog model; the same type is
            // created with a different argument order in OnRoot, where it only serves to build the
            // folder tree.
            var vm = new SaveLocationViewModel(this.Locations, true, this.Frame);

            // The dialog model is registered for disposal before the dialog opens, so it is
            // released even if the user cancels.
            this.AddSaveLocationViewModel(vm);

            var saveLocationDialog =
                new SaveLocationDialog(Strings.SelectTemplateLocation)
                {
                    Title = string.Format(CultureInfo.InvariantCulture, Strings.TemplateFormat, this.Identifier, this.Version),
                    AssociatedTargets = new List<object> { this.BaseTemplate },
                    DataContext = vm,
                    IconPath = (UIElement)FrameViewRegistrationService.GetResource(this.Frame.FrameId, this.GraphicDesign.GraphicResourceKey)
                };
            // Nothing changes unless the dialog returns OK; a cancelled dialog leaves Locations,
            // locks and IsModified untouched.
            if (ViewModelMessageServiceHelper.ShowDialogBlockingAll(
                this, saveLocationDialog, false) ==
                MessageBoxResult.OK)
            {
                this.IsModified = true;

                // A deferred LINQ query over the selected nodes' Group models, enumerated again by
                // each of the later calls that use it.
                var locationsToAdd = vm.SelectedLocations.Select(l => l.Model);

                // Adding each chosen node and its whole subtree to the shared path map lets a
                // later typed location path be validated without querying the root again.
                foreach (var location in vm.SelectedLocations)
                {
                    this.AddLocations(location);
                }

                // Locks the newly added groups
                var nonLockedParentFolders = locationsToAdd.Where(x => !(this.ParentDialogViewModel.SelectedGroups.Contains(x) || this.Locations.Contains(x)));

                // The filter is deferred and reads SelectedGroups on every enumeration. The lock
                // command therefore materialises it with ToList before the AddRange below; after
                // that AddRange, the same query would return nothing.
                if (nonLockedParentFolders.Any())
                {
                    // Each group to lock is paired with the DuplicateTemplate purpose text, and
                    // all pairs are sent in one MultitargetSetViewFrameLock command.
                    var newlocationsTuple = nonLockedParentFolders.Select(x => new Tuple<object, string>(x, Strings.DuplicateTemplate));

                    this.Frame.DomainObjectService.ExecuteCommand(
                        new MultitargetSetViewFrameLock() { AllTargets = newlocationsTuple.Cast<object>().ToList() }
                     );

                    this.ParentDialogViewModel.SelectedGroups.AddRange(nonLockedParentFolders);
                }

                // UpdateLocation only queues its work on the dispatcher, so Locations and
                // FullLocationsName change after this handler returns. The same groups are then
                // given to other rows with the same identifier, version and action.
                this.UpdateLocation(locationsToAdd);
                this.UpdateLocationsForSameIdentifier(locationsToAdd);

                // When the dialog's apply-to-all option is checked, every row in the flat list
                // whose action is Duplicate is given the same locations.
                if (vm.IsSetParentPathForAllSelected)
                {
                    this.SetParentPathToAllElements(locationsToAdd);
                }
            }
        }

        /// <summary>
        /// Updates the location of duplicate template which has same identifier
        /// </summary>
        /// <param name="locationGroup"></param>
        private void UpdateLocationsForSameIdentifier(IEnumerable<Group> locationGroup)
        {
            // Compares identifier, version and action with this row. This row matches itself if it
            // is in AllDependencies, so it may receive the same UpdateLocation twice.
            foreach (var dependency in this.ParentDialogViewModel.AllDependencies)
            {
                if (dependency.Identifier == this.Identifier && dependency.Action == this.Action && dependency.Version == this.Version)
                {
                    dependency.UpdateLocation(locationGroup);
                }
            }
        }

        #endregion Add Location

        /// <summary>
        /// Gets or sets the value of action
        /// </summary>
        public DuplicateActionType Action
        {
            get
            {
                return this.action;
            }

            set
            {
                // The value is dropped silently when switching to None would leave children with a
                // non-None action under a parent that is not Replace, or when the row has
                // validation errors. ActionSelectionChanged then re-raises Action so the selector
                // returns to the kept value.
                if ((value == DuplicateActionType.None && this.IsAnyChildTemplateActionNotNone() && this.ParentTemplate?.Action != DuplicateActionType.Replace) || this.HasErrors)
                {
                    return;
                }

                // During the dialog's initial load the root row sets loading, which stops
                // NewIdentifier and NewVersion from marking the row modified.
                // UpdateIdentifierVersion clears the flag once the first proposal is stored.
                if (this.IsRootTemplate && this.ParentDialogViewModel.IsLoadingInProgress)
                {
                    this.loading = true;
                }

                // Only a real change made after loading counts as a user modification; setting the
                // same action again, or any set during loading, leaves IsModified as it was.
                if (value != this.action && !this.ParentDialogViewModel.IsLoadingInProgress && !this.loading)
                {
                    this.IsModified = true;
                }

                this.action = value;

                // Reset for action change
                this.DisableIdentifierOnReplace = false;
                // All edit restrictions are reset first so that each case below starts from an
                // editable row; None turns them back off, and the Replace path applies its own
                // restrictions after a template is chosen.
                this.DisableEditIdentifierVersion = false;
                this.EnableLocation = true;
                this.BorderVisibility = Visibility.Visible;

                #region Duplicate All Setting View Properties
                // Italic bold marks a Duplicate that was forced by a child. A change from None to
                // Duplicate returns to normal text when the row's style matches its parent's while
                // the parent's own setter is still running (its action differs from its
                // oldAction), or when the row was italic and this is not a forced change.
                if (this.ParentTemplate != null)
                {
                    if (this.oldAction == DuplicateActionType.None && this.action != this.oldAction && this.action == DuplicateActionType.Duplicate)
                    {
                        if (this.ActionFontStyle == this.ParentTemplate.ActionFontStyle && this.ParentTemplate.action != this.ParentTemplate.oldAction)
                        {
                            this.ActionFontStyle = "Normal";
                            this.ActionFontWeight = "Normal";
                        }
                        else if (this.ActionFontStyle == "Italic" && !this.IsSystemChange)
                        {
                            this.ActionFontStyle = "Normal";
                            this.ActionFontWeight = "Normal";
                        }
                    }

                    // Leaving a forced Duplicate drops the italic marking, so the next forced
                    // change starts from normal text.
                    if (this.oldAction == DuplicateActionType.Duplicate && this.ActionFontStyle == "Italic")
                    {
                        this.ActionFontStyle = "Normal";
                        this.ActionFontWeight = "Normal";
                    }
                }

                // Leaving Replace unlocks the children that SetChildItemsActionToNone disabled
                // when the replacement was loaded.
                if (this.oldAction == DuplicateActionType.Replace && this.oldAction != this.action)
                {
                    this.EnableChildItemsAction();
                }

                #endregion Duplicate All Setting View Properties

                // The switch applies side effects for the new action; at this point oldAction
                // still holds the previous one, so each case can tell which transition is taking
                // place.
                switch (this.action)
                {
                    case DuplicateActionType.None:
                        // Disable edit id, version and location
                        this.DisableEditIdentifierVersion = true;
                        this.EnableLocation = false;
                        this.BorderVisibility = Visibility.Collapsed;
                        // Undoing a completed replacement releases the lock on the chosen template
                        // and reloads this row's own catalog. With replace set to false,
                        // LoadCatalog then purges the rows marked RemovedDuringReplace.
                        if (this.oldAction == DuplicateActionType.Replace && !string.IsNullOrWhiteSpace(this.NewIdentifier))
                        {
                            this.ReleaseReplaceTemplateLock();
                            this.GetCatalogOnActionReplaceSwitch(this.Identifier, this.Version, false);
                        }

                        // Save null values for Id & Version
                        this.skipEmptyIdVersionValidation = true;
                        // The skip flag lets the empty version be stored without raising the
                        // empty-version error; the NewVersion setter returns early on it.
                        this.NewIdentifier = string.Empty;
                        this.NewVersion = string.Empty;
                        this.skipEmptyIdVersionValidation = false;
                        break;
                    case DuplicateActionType.Duplicate:
                        // Coming from Replace, the new identifier and version belong to the
                        // replacing template, so they are cleared before a fresh proposal is made.
                        if (this.oldAction == DuplicateActionType.Replace)
                        {
                            if (!string.IsNullOrWhiteSpace(this.NewIdentifier))
                            {
                                this.ReleaseReplaceTemplateLock();
                                this.GetCatalogOnActionReplaceSwitch(this.Identifier, this.Version, false, this.ParentDialogViewModel.DuplicateAllInProgress);
                            }

                            // Save null values for Id & Version
                            this.skipEmptyIdVersionValidation = true;
                            this.NewIdentifier = string.Empty;
                            this.NewVersion = string.Empty;
                            this.skipEmptyIdVersionValidation = false;
                        }

                        // Setting a child to Duplicate forces a parent that is still None to
                        // Duplicate as well, marked italic bold and flagged as a system change.
                        // That nested setter in turn forces the grandparent, so the change moves
                        // up the whole chain.
                        if (this.ParentTemplate?.Action == DuplicateActionType.None)
                        {
                            this.ParentTemplate.ActionFontStyle = "Italic";
                            this.ParentTemplate.ActionFontWeight = "Bold";
                            this.ParentTemplate.IsSystemChange = true;
                            this.ParentTemplate.Action = DuplicateActionType.Duplicate;
                        }

                        // A proposal is only requested when the identifier or the version is
                        // missing, so an existing pair, such as one restored after a cancelled
                        // Replace, is kept.
                        if (string.IsNullOrEmpty(this.NewIdentifier) || string.IsNullOrEmpty(this.NewVersion))
                        {
                            this.ProposeNewIdentifierVersion();
                        }

                        // The parent's system flag is cleared once its nested change is done, so
                        // its next change is treated as a user change again.
                        if (this.ParentTemplate != null)
                        {
                            this.ParentTemplate.IsSystemChange = false;
                        }

                        break;
                    case DuplicateActionType.Replace:

                        // Starts an asynchronous fetch of the current template.
                        // ReplaceCommandExecute later reads TemplateModel from it to refuse
                        // conversions between interface and template.
                        this.GetBaseTemplate();

                        // While set, ValidateIdentifierAndVersion returns at once, so clearing the
                        // values here and filling them from the chosen template later does not
                        // start uniqueness checks.
                        this.replacingTemplate = true;

                        // If action is switched from Duplicate to Replace, then save null values for Id & Version
                        this.previousActionBeforeReplace = this.oldAction;
                        // Snapshots are taken before any clearing, so a cancelled browser can
                        // restore exactly what the Duplicate row showed.
                        this.previousNewIdentifier = this.NewIdentifier;
                        this.previousNewVersion = this.NewVersion;

                        if (this.oldAction == DuplicateActionType.Duplicate)
                        {
                            this.skipEmptyIdVersionValidation = true;
                            this.NewIdentifier = string.Empty;
                            this.NewVersion = string.Empty;
                            this.skipEmptyIdVersionValidation = false;
                        }

                        // The template browser is queued on the dispatcher, so it opens only after
                        // this setter finishes. At that point oldAction is already Replace and the
                        // selector shows Replace.
                        Application.Current.Dispatcher.BeginInvoke(
                            new Action(() =>
                            {
                                this.ReplaceCommandExecute();
                            }));
                        break;
                }

                this.RaiseViewModelPropertyChanged("Action");
                this.RaiseViewModelPropertyChanged("ActionMessage");
                // Updated last, so every branch above compared against the action that was in
                // force before this call.
                this.oldAction = this.action;
            }
        }

        /// <summary>
        /// Gets the action message
        /// </summary>
        public string ActionMessage
        {
            get
            {
                // For example, a Replace row whose NewIdentifier is "Pump" and NewVersion is
                // "2.0.0" formats its target as "Pump (2.0.0)"; before a target is chosen, the
                // shorter replace message is used instead.
                switch (this.Action)
                {
                    case DuplicateActionType.Duplicate:
                        return string.Format(CultureInfo.CurrentCulture, Strings.TemplateToDuplicate, this.Name);
                    case DuplicateActionType.Replace:
                        if (!string.IsNullOrEmpty(this.NewIdentifier) && !string.IsNullOrEmpty(this.NewVersion))
                        {
                            return string.Format(CultureInfo.CurrentCulture, Strings.TemplateToReplace, this.Name, this.NewIdentifier + " (" + this.NewVersion + ")");
                        }
                        else
                        {
                            return string.Format(CultureInfo.CurrentCulture, Strings.TemplateReplaceMsg, this.Name);
                        }
                    default:
                        return string.Format(CultureInfo.CurrentCulture, Strings.TemplateToRetain, this.Name);
                }
            }
        }

        /// <summary>
        /// Gets or sets the flag to disable edit id and version
        /// </summary>
        public bool DisableEditIdentifierVersion
        {
            get
            {
                return this.disableEditIdVersion;
            }

            // Sets the identifier and version restrictions together; DisableIdentifierOnReplace is
            // a separate flag that is used only after a replacement target is picked.
            set
            {
                this.disableEditIdVersion = value;
                this.DisableEditIdentifier = value;
                this.DisableEditVersion = value;
            }
        }

        /// <summary>
        /// Gets or sets the flag to disable edit template identifier
        /// </summary>
        [RaisePropertyChanged]
        public bool DisableEditIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the flag to disable edit template version
        /// </summary>
        [RaisePropertyChanged]
        public bool DisableEditVersion { get; set; }

        /// <summary>
        /// Gets or sets the flag to disable identifier and version when replacing
        /// </summary>
        [RaisePropertyChanged]
        public bool DisableIdentifierOnReplace { get; set; }

        /// <summary>
        /// Gets or sets the visibility of border
        /// </summary>
        [RaisePropertyChanged]
        public Visibility BorderVisibility { get; set; }

        /// <summary>
        /// Gets or sets the flag to disable action of a template
        /// </summary>
        [RaisePropertyChanged]
        public bool DisableAction { get; set; }

        /// <summary>
        /// Gets or sets the flag to disable action of a template
        /// </summary>
        [RaisePropertyChanged]
        public bool ActionNonEditable { get; set; }

        /// <summary>
        /// Gets or sets the value of new identifier
        /// </summary>
        public string NewIdentifier
        {
            get
            {
                return this.newIdentifier;
            }

            set
            {
                // Stores the value without validation; callers validate through
                // NewIdentifierWithoutPrefixSuffix, which composes this property and records
                // errors under its own name.
                this.newIdentifier = value;

                if (!this.ParentDialogViewModel.IsLoadingInProgress && !this.loading)
                {
                    this.IsModified = true;
                }

                this.RaiseViewModelPropertyChanged(NewIdentifierPropertyName);
                this.RaiseViewModelPropertyChanged("ActionMessage");
            }
        }

        /// <summary>
        /// Gets or sets the value of new identifier proposed by system
        /// </summary>
        public string NewIdentifierWithoutPrefixSuffix
        {
            get
            {
                return this.newIdentifierWithoutPrefixSuffix;
            }

            set
            {
                string validationError = string.Empty;
                // The raw value is stored first and then trimmed, so a null value stays null and "
                // Pump " becomes "Pump".
                this.newIdentifierWithoutPrefixSuffix = value;
                if (value != null)
                {
                    this.newIdentifierWithoutPrefixSuffix = value.Trim();
                }

                // While a proposal is being applied, NewIdentifier already holds the complete
                // proposed identifier. Only its emptiness is checked, and the prefix or suffix is
                // not added a second time.
                if (this.proposingNewIdVersion)
                {
                    // Do not apply identifier prefix suffix as this time
                    // Only Proposed Id
                    if (string.IsNullOrWhiteSpace(this.NewIdentifier))
                    {
                        validationError = Strings.DuplicateTemplateIdentifierEmptyError;
                    }

                    if (!string.IsNullOrEmpty(validationError))
                    {
                        // An index of 0 means no column was chosen yet. The identifier column's
                        // initial index is used, one lower when the type column is hidden, so the
                        // grid opens the right cell.
                        if (this.EditableColumnIndex == 0)
                        {
                            this.EditableColumnIndex = this.ParentDialogViewModel.NewIdentifierInitialDisplayIndex;
                            if (!this.ParentDialogViewModel.TypeColumnIsVisible)
                            {
                                this.EditableColumnIndex = this.ParentDialogViewModel.NewIdentifierInitialDisplayIndex - 1;
                            }
                        }

                        Result result = new Result
                        {
                            IsSuccess = false,
                            ReasonForFailure = validationError
                        };

                        this.ValidateObject(result, NewIdentifierWithoutPrefixSuffixPropertyName);
                        this.SetItemInEditMode();
                    }

                    this.RaiseViewModelPropertyChanged(NewIdentifierWithoutPrefixSuffixPropertyName);
                    return;
                }

                // *************************** Apply Identifier Prefix Suffix   ***************************
                if (this.ParentDialogViewModel != null && this.ParentDialogViewModel.IsIdentifierPrefix && !string.IsNullOrWhiteSpace(this.ParentDialogViewModel.IdentifierPrefixSuffix))
                {
                    // For example, a prefix "New_" with the value "Pump" gives "New_Pump", and a
                    // suffix "_copy" gives "Pump_copy". An empty or blank affix leaves the value
                    // unchanged.
                    this.NewIdentifier = this.ParentDialogViewModel.IdentifierPrefixSuffix + this.newIdentifierWithoutPrefixSuffix;
                }
                else if (this.ParentDialogViewModel != null && this.ParentDialogViewModel.IsIdentifierSuffix && !string.IsNullOrWhiteSpace(this.ParentDialogViewModel.IdentifierPrefixSuffix))
                {
                    this.NewIdentifier = this.newIdentifierWithoutPrefixSuffix + this.ParentDialogViewModel.IdentifierPrefixSuffix;
                }
                else
                {
                    this.NewIdentifier = this.newIdentifierWithoutPrefixSuffix;
                }

                // *************************** VALIDATION   ***************************
                if (string.IsNullOrWhiteSpace(this.NewIdentifier))
                {
                    validationError = Strings.DuplicateTemplateIdentifierEmptyError;
                }
                else
                {
                    // The helper writes its message, if any, to validationError; an empty result
                    // means the identifier passed the local check.
                    Helper.CanUseDollarWithTemplate(this.NewIdentifier, out validationError);
                }

                if (string.IsNullOrEmpty(validationError))
                {
                    // Uniqueness is checked asynchronously and the result is reported through
                    // ValidateObject inside the callbacks; the returned string is not used here.
                    this.ValidateIdentifierAndVersion(true);
                }
                else
                {
                    Result result = new Result
                    {
                        IsSuccess = false,
                        ReasonForFailure = validationError
                    };

                    this.ValidateObject(result, NewIdentifierWithoutPrefixSuffixPropertyName);
                    this.SetItemInEditMode();
                }

                // Runs after both the synchronous and the asynchronous paths start, so a local
                // error disables OK at once.
                this.EnableDisableOkButton();

                this.RaiseViewModelPropertyChanged(NewIdentifierWithoutPrefixSuffixPropertyName);
            }
        }

        /// <summary>
        /// Gets or sets the value of new version
        /// </summary>
        public string NewVersion
        {
            get
            {
                return this.newVersion;
            }

            set
            {
                string validationError = string.Empty;
                // As with the identifier, the value is trimmed only when not null, so a null
                // version skips all format checks below.
                this.newVersion = value;
                if (value != null)
                {
                    this.newVersion = value.Trim();
                }

                if (!string.IsNullOrWhiteSpace(this.newVersion))
                {
                    // The version is expected as three dot-separated numbers, major and minor up
                    // to 99 and the last part up to 9999, such as "1.2.3".
                    string[] versions = this.newVersion.Split('.');

                    int ver = 0;
                    int insertionCount = 0;
                    int allocationCount = 0;
                    bool isVersionFormat = false;

                    try
                    {
                        // The parts are read in order and the reads stop at the first one that
                        // fails. For "1.2" reading versions[2] throws IndexOutOfRangeException,
                        // which the catch turns into VersionInvalid; "abc" fails on the first read
                        // without throwing.
                        isVersionFormat = int.TryParse(versions[0], NumberStyles.Integer, CultureInfo.CurrentCulture, out ver) && int.TryParse(versions[1], NumberStyles.Integer, CultureInfo.CurrentCulture, out insertionCount) && int.TryParse(versions[2], NumberStyles.Integer, CultureInfo.CurrentCulture, out allocationCount)
                            && versions.Length == 3 && ver <= 99 && insertionCount <= 99 && allocationCount <= 9999;
                    }
                    catch (Exception)
                    {
                        validationError = string.Format(Strings.VersionInvalid, this.newVersion);
                    }

                    if (isVersionFormat)
                    {
                        // Well-formed versions still reject "0.0.0" and any minus sign, since the
                        // integer style used above accepts "1.-2.3" as three numbers.
                        if (this.newVersion.Equals("0.0.0") || this.newVersion.Contains("-"))
                        {
                            validationError = string.Format(Strings.VersionInvalid, this.newVersion);
                        }
                    }
                    else
                    {
                        System.Version version;
                        if (!System.Version.TryParse(this.newVersion.ToString(), out version))
                        {
                            validationError = Strings.DuplicateTemplateValueFormatError;
                        }

                        if (versions.Length > 3)
                        {
                            validationError = Strings.DuplicateTemplateValueFormatError;
                        }
                        else
                        {
                            if (version != null && versions.Length == 3)
                            {
                                // The parts were already parsed before the range test failed, so
                                // for "100.0.0" ver is 100 and the result is VersionInvalid rather
                                // than the format error.
                                if (ver > 99 || insertionCount > 99 || allocationCount > 9999)
                                {
                                    validationError = string.Format(Strings.VersionInvalid, this.newVersion);
                                }
                            }
                        }
                    }
                }

                // Format errors are shown without the uniqueness check and without marking the row
                // modified; during a proposal the version cell is also put into edit mode.
                if (!string.IsNullOrWhiteSpace(validationError))
                {
                    Result result = new Result
                    {
                        IsSuccess = false,
                        ReasonForFailure = validationError
                    };

                    this.ValidateObject(result, NewVersionPropertyName);

                    if (this.proposingNewIdVersion)
                    {
                        // Only Proposed version
                        this.EditableColumnIndex = this.ParentDialogViewModel.NewVersionInitialDisplayIndex;
                        if (!this.ParentDialogViewModel.TypeColumnIsVisible)
                        {
                            this.EditableColumnIndex = this.ParentDialogViewModel.NewVersionInitialDisplayIndex - 1;
                        }

                        this.SetItemInEditMode();
                    }

                    this.RaiseViewModelPropertyChanged(NewVersionPropertyName);
                    return;
                }

                // A valid proposed version is only announced; uniqueness is not checked and
                // IsModified is not touched while proposing.
                if (this.proposingNewIdVersion)
                {
                    this.RaiseViewModelPropertyChanged(NewVersionPropertyName);
                    return;
                }

                if (string.IsNullOrWhiteSpace(this.newVersion))
                {
                    // During loading, or while a setter clears the pair on purpose, an empty
                    // version returns at once without raising any change notification.
                    if (this.ParentDialogViewModel.IsLoadingInProgress || this.skipEmptyIdVersionValidation)
                    {
                        return;
                    }

                    // If Version is empty then set validation error
                    validationError = Strings.DuplicateTemplateVersionEmptyError;
                }

                if (string.IsNullOrEmpty(validationError))
                {
                    // The identifier/version pair is checked only when the version has no local
                    // error; ValidateIdentifierAndVersion itself returns early if the identifier
                    // is still empty.
                    this.ValidateIdentifierAndVersion(false);
                }
                else
                {
                    Result result = new Result
                    {
                        IsSuccess = false,
                        ReasonForFailure = validationError
                    };

                    this.ValidateObject(result, NewVersionPropertyName);
                    this.SetItemInEditMode();
                }

                if (!this.ParentDialogViewModel.IsLoadingInProgress && !this.loading)
                {
                    this.IsModified = true;
                }

                this.RaiseViewModelPropertyChanged(NewVersionPropertyName);
                this.RaiseViewModelPropertyChanged("ActionMessage");
                this.EnableDisableOkButton();
            }
        }

        /// <summary>
        /// Gets or sets the value of new description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the value of new signature
        /// </summary>
        public string Signature { get; set; }

        /// <summary>
        /// Gets or sets the value of State
        /// </summary>
        public StateType State { get; set; }

        /// <summary>
        /// Gets or sets the value of template state
        /// </summary>
        public string TemplateState { get; set; }

        /// <summary>
        /// Gets or sets the value of full template location path
        /// </summary>
        public string FullLocationsName
        {
            get
            {
                return this.fullLocationsName;
            }

            set
            {
                // A value counts as typed by the user only when it differs from the current one
                // and UpdateLocation is not writing it. That decides whether
                // ValidateUserEnteredLocationPath locks the groups it resolves.
                this.isUserEnteredLocation = false;
                if (this.fullLocationsName != value && !this.skipLocationValidation)
                {
                    this.isUserEnteredLocation = true;
                }

                this.fullLocationsName = value;
                string validationError = string.Empty;

                // Do not apply when proposing new id/version
                if (!this.skipLocationValidation)
                {
                    // ValidateLocation returns only synchronous errors such as an empty path;
                    // unknown folders are reported later by ValidateUserEnteredLocationPath
                    // through the dispatcher.
                    validationError = this.ValidateLocation(this.fullLocationsName);
                }

                if (!string.IsNullOrWhiteSpace(validationError))
                {
                    Result result = new Result
                    {
                        IsSuccess = false,
                        ReasonForFailure = validationError
                    };

                    this.ValidateObject(result, LocationsPropertyName);
                    this.SetItemInEditMode();
                }
                else
                {
                    // Clearing the error here can be followed by a new error once the asynchronous
                    // path check finishes.
                    this.RemoveValidationErrors(LocationsPropertyName);
                }

                this.RaiseViewModelPropertyChanged(LocationsPropertyName);
                this.EnableDisableOkButton();
            }
        }

        /// <summary>
        /// Gets or sets the value of template model
        /// </summary>
        private BaseTemplate TemplateModel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the template is a folder or not
        /// </summary>
        public bool IsFolder { get; set; }

        /// <summary>
        /// Gets or sets the context menu commands
        /// </summary>
        [RaisePropertyChanged]
        public List<IContextMenuCommand> MenuCommands { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to enable modify location or not
        /// </summary>
        [RaisePropertyChanged]
        public bool EnableLocation { get; set; }

        /// <summary>
        /// Gets a value indicating whether any change happened in that view model or not
        /// </summary>
        public bool IsModified { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the template is root template or child template
        /// </summary>
        public bool IsRootTemplate { get; set; }

        /// <summary>
        /// Gets or sets the parent template view model
        /// </summary>
        public DuplicateTemplateViewModel ParentTemplate { get; set; }

        /// <summary>
        /// Gets or sets the value of identifier
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets the value of version
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the value of parent dialog view model
        /// </summary>
        public DuplicateTemplateDialogViewModel ParentDialogViewModel { get; set; }

        /// <summary>
        /// Gets or sets the value of editable column index
        /// </summary>
        [RaisePropertyChanged]
        public int EditableColumnIndex { get; set; }

        /// <summary>
        /// Gets or sets whether any async operation has started or not
        /// </summary>
        public bool ValidationInProgress { get; set; }

        /// <summary>
        /// Gets or sets the value of editing flag
        /// </summary>
        [RaisePropertyChanged]
        public virtual bool IsEditing { get; set; }

        /// <summary>
        /// Gets or sets the flag indicating whether editing is being cancelled or not
        /// </summary>
        [RaisePropertyChanged]
        public virtual bool CancelEditing { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether identifier prefix/suffix has error or not
        /// </summary>
        [RaisePropertyChanged]
        public bool HasErrorApplyingPrefixSuffixForIdentifier { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether version prefix/suffix has error or not
        /// </summary>
        [RaisePropertyChanged]
        public bool HasErrorApplyingPrefixSuffixForVersion { get; set; }

        /// <summary>
        /// Gets the schematics model
        /// </summary>
        private BaseTemplate BaseTemplate
        {
            // The constructor's model is assumed to be a BaseTemplate; this cast is what the
            // save-location dialog locks and targets.
            get { return (BaseTemplate)this.Model; }
        }

        /// <summary>
        ///  Gets or sets the class name
        /// </summary>
        public string ClassName { get; private set; }

        /// <summary>
        ///  Gets or sets the graphic design
        /// </summary>
        public virtual GraphicDesign GraphicDesign { get; set; }

        /// <summary>
        /// Gets a dictionary of attributes
        /// </summary>
        public Dictionary<string, string> Attributes { get; set; }

        /// <summary>
        /// Gets the type title
        /// </summary>
        public string Type
        {
            get
            {
                // Type and IsInterfaceType read GraphicDesign, so SetClassName must have been
                // called before either is used.
                return this.GraphicDesign.Name;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the item's type is interface or not
        /// </summary>
        public bool IsInterfaceType
        {
            get
            {
                return this.Type == Strings.InterfaceModel;
            }
        }

        #endregion  property

        #region method

        /// <summary>
        /// The class name selects the graphic design from the templatization context, which in turn
        /// supplies Type, IsInterfaceType and the dialog icons.
        /// </summary>
        public void SetClassName(string name)
        {
            this.ClassName = name;
            this.GraphicDesign = this.Context.GetGraphicDesign(this.ClassName);
        }


        #region "validations"

        /// <summary>
        /// Gets the context
        /// </summary>
        public TemplatizationContext Context
        {
            get { return (TemplatizationContext)this.Frame.ContextInfo; }
        }

        #endregion "validations"

        #region "Replace command"

        /// <summary>
        /// Gets the value of ReplaceCommand
        /// </summary>
        public ICommand ReplaceCommand
        {
            get
            {
                return this.replaceCommand ?? (this.replaceCommand = new RelayCommand(this.ReplaceCommandExecute));
            }
        }

        /// <summary>
        /// Gets or sets the flag indicating whether the template is been replaced or not
        /// </summary>
        private bool replacingTemplate = false;

        private bool loading = false;
        private RelayCommand replaceCommand;


        #endregion "Replace command"

        #region "Dependencies"

        /// <summary>
        /// Gets the dependencies of the template
        /// </summary>
        public SuspendableObservableCollection<DuplicateTemplateViewModel> Dependencies
        {
            get { return this.dependencies; }
        }

        /// <summary>
        /// Gets base template details
        /// </summary>
        private void GetBaseTemplate()
        {
            // The query result is read in ProceedWith, so TemplateModel stays at its old value
            // until the server answers.
            var invocation = this.Frame.DomainObjectService.ExecuteQuery(
                new GetBaseTemplate()
                {
                    Identifier = this.Identifier,
                    Version = this.Version
                });

            invocation.ProceedWith(() =>
            {
                this.TemplateModel = ((ResultObject<BaseTemplate>)invocation.Result).Result; // Get base template
            });
        }

        #endregion "Dependencies"

        /// <summary>
        /// Validates whether id and version pair is unique or not
        /// Calls on focus out event not during on change event
        /// Validates only when new id and new version both are not empty
        /// </summary>
        /// <param name="isIdentifier">true if identifier</param>
        /// <returns>returns error message if id version are not unique otherwise empty</returns>
        private string ValidateIdentifierAndVersion(bool isIdentifier)
        {
            string error = string.Empty;
            System.Version parsedNewVersion;
            // Nothing is sent while either value is empty, the dialog is loading, a replacement is
            // being applied, or the new version does not parse; in those cases the empty error
            // string is returned.
            if (string.IsNullOrWhiteSpace(this.NewIdentifier) || string.IsNullOrWhiteSpace(this.NewVersion) || this.ParentDialogViewModel.IsLoadingInProgress || this.replacingTemplate || !System.Version.TryParse(this.newVersion, out parsedNewVersion))
            {
                return error;
            }

            // Validating
            this.ValidationInProgress = true;
            bool newVersionSet = false;
            // Only an identifier edit can ask the server for a version, and only until the first
            // version has been validated.
            if (isIdentifier && this.proposeNewVersionOnChangeOfIdentifier)
            {
                newVersionSet = true;
            }

            // The query carries the source pair and the new pair and asks for the identifier
            // format to be checked as well; ProposeNewVersion lets the server answer with a
            // version.
            var invocation = this.Frame.DomainObjectService.ExecuteQuery(
                new IsTemplateIdentifierValid()
                {
                    Identifier = this.Identifier,
                    Version = new System.Version(this.Version),
                    NewIdentifier = this.NewIdentifier,
                    NewVersion = parsedNewVersion,
                    ValidateIdentifierFormat = true,
                    ProposeNewVersion = newVersionSet
                });

            invocation.ProceedWith(args =>
            {
                if (args != null && args.IsSuccess)
                {
                    var validateResult = ((ResultObject<TemplateValidateResult>)invocation.Result).Result;

                    // The proposed version is written to the backing field so the NewVersion
                    // setter and its validation do not run a second time.
                    if (newVersionSet)
                    {
                        this.newVersion = validateResult.NewVersion.ToString();
                        this.RaiseViewModelPropertyChanged(NewVersionPropertyName);
                    }

                    // After the server accepts the pair, the static map is checked for another row
                    // that already claimed the same new identifier and version.
                    error = this.ValidateIdentifierVersionUniqueness(isIdentifier);

                    if (!string.IsNullOrWhiteSpace(error))
                    {
                        // A conflict found while a prefix or suffix is being reapplied marks the
                        // identifier affix as failed, so the dialog can show it.
                        if (this.prefixSufixApplyInProgress)
                        {
                            this.HasErrorApplyingPrefixSuffixForIdentifier = true;
                        }

                        Result result = new Result
                        {
                            IsSuccess = false,
                            ReasonForFailure = error
                        };

                        this.ValidateObject(result, isIdentifier ? NewIdentifierWithoutPrefixSuffixPropertyName : NewVersionPropertyName);
                        this.SetItemInEditMode();
                    }
                    else // IsSuccess = true
                    {
                        this.RemoveValidationErrors(isIdentifier ? NewIdentifierWithoutPrefixSuffixPropertyName : NewVersionPropertyName);
                        this.RaiseViewModelPropertyChanged(isIdentifier ? NewIdentifierWithoutPrefixSuffixPropertyName : NewVersionPropertyName);
                        // A successful check clears both affix error flags and ends the affix pass
                        // for this row.
                        if (this.prefixSufixApplyInProgress)
                        {
                            this.HasErrorApplyingPrefixSuffixForIdentifier = false;
                            this.HasErrorApplyingPrefixSuffixForVersion = false;
                            this.prefixSufixApplyInProgress = false;
                        }

                        this.IsEditing = false;
                        this.EnableDisableOkButton();
                        // Only a validated pair enters the static map, so other rows compare
                        // against values the server has accepted.
                        this.AddIdVersionToMap();

                        // The last valid value is remembered for its field; validating a version
                        // also stops later identifier edits from replacing it.
                        if (isIdentifier)
                        {
                            this.previousNewIdentifier = this.newIdentifier;
                        }
                        else
                        {
                            this.previousNewVersion = this.newVersion;
                            this.proposeNewVersionOnChangeOfIdentifier = false;
                        }
                    }
                }
            });

            invocation.HandleFaults(args =>
            {
                bool skipSetItemInEditMode = false;

                // When an identifier edit meets an existing template, the error belongs to the
                // version. The identifier error is cleared and the version error is queued at
                // background priority, after the current edit has been committed.
                if (args.Fault is TemplateExistsFault)
                {
                    if (isIdentifier)
                    {
                        if (this.prefixSufixApplyInProgress)
                        {
                            this.HasErrorApplyingPrefixSuffixForVersion = true;
                        }

                        this.RemoveValidationErrors(NewIdentifierWithoutPrefixSuffixPropertyName);
                        this.IsEditing = false;
                        skipSetItemInEditMode = true;

                        Application.Current.Dispatcher.BeginInvoke(Threading.DispatcherPriority.Background,
                           new Action(() =>
                           {
                               this.ValidateObject(args, NewVersionPropertyName); // New version throws fault, show it on target version field of current view model
                               this.SetItemInEditMode();
                               // Static event shared by every row, raised after the version error
                               // has been recorded.
                               if (TemplateAlreadyExistsValidationErrorOccuredEvent != null)
                               {
                                   TemplateAlreadyExistsValidationErrorOccuredEvent.Invoke();
                               }
                           }));
                    }
                }

                // Any other fault, or TemplateExistsFault on a version edit, is shown on the field
                // that was edited.
                if (!skipSetItemInEditMode)
                {
                    this.ValidateObject(args, isIdentifier ? NewIdentifierWithoutPrefixSuffixPropertyName : NewVersionPropertyName);
                    this.SetItemInEditMode();
                }
            });

            // Ends the busy state for the row whether the query succeeded or failed.
            invocation.OnInvocationCompleted(() =>
            {
                this.ValidationInProgress = false;
            });

            // Holds only what was assigned before this point; the callbacks set error later, so
            // callers rely on the recorded validation errors instead.
            return error;
        }

        /// <summary>
        /// Sets the item's edit mode to on
        /// </summary>
        private void SetItemInEditMode()
        {
            // Keeps the grid row in edit mode so the error stays visible, and recomputes the
            // dialog's OK button.
            this.IsEditing = true;
            this.EnableDisableOkButton();
        }

        /// <summary>
        /// Validates whether id and version pair is unique or not
        /// </summary>
        /// <param name="isIdentifier">true if identifier</param>
        /// <returns>returns error message if id version are not unique otherwise empty</returns>
        private string ValidateIdentifierVersionUniqueness(bool isIdentifier)
        {
            string error = string.Empty;

            // Validate in map, avoid extra server call, map is loaded after load complete
            foreach (List<string> idVersionPair in IdentifiersVersionsMap.Values)
            {
                // Each entry is [new identifier, new version, source identifier], as written by
                // AddIdVersionToMap.
                if (idVersionPair != null && idVersionPair.Count == 3)
                {
                    if (this.NewIdentifier == idVersionPair[0] && this.NewVersion == idVersionPair[1])
                    {
                        // Two rows with the same source identifier may share a new pair. For
                        // example, rows for "Valve" and "Pump" both set to "P2" and "1.0.0"
                        // conflict, but two "Pump" rows do not.
                        if (this.Identifier != idVersionPair[2])
                        {
                            error = isIdentifier ? Strings.DuplicateTemplateIdNotUnique : Strings.DuplicateTemplateVersionNotUnique;

                            // On a conflict this row's own entry is removed, so its rejected pair
                            // is not matched against other rows.
                            if (IdentifiersVersionsMap.ContainsKey(this.Id))
                            {
                                IdentifiersVersionsMap.Remove(this.Id);
                            }

                            break;
                        }
                    }
                }
            }

            return error;
        }

        /// <summary>
        /// Enables or disables OK button based on validation error
        /// </summary>
        private void EnableDisableOkButton()
        {
            // Returns at once while Duplicate All is running, so the button is recomputed only
            // after the batch ends.
            if (this.ParentDialogViewModel.DuplicateAllInProgress)
            {
                return;
            }

            // Enable Disable Ok button
            if (this.HasErrors || this.ParentDialogViewModel.AllDependencies.Any(x => x.HasErrors) || this.ParentDialogViewModel.HasValidationErrors())
            {
                this.ParentDialogViewModel.IsOkButtonEnabled = false;
            }
            else
            {
                // With no errors, the button is left alone while the dialog is busy, so an
                // operation in progress keeps OK disabled.
                if (this.ParentDialogViewModel.IsBusy || this.ParentDialogViewModel.HasValidationErrors())
                {
                    return;
                }

                this.ParentDialogViewModel.IsOkButtonEnabled = true;
            }
        }

        #endregion "method"

        #region Save Location

        /// <summary>
        /// Updates the Location Property
        /// </summary>
        /// <param name="result">Save Template Information result</param>
        private void UpdateLocations(SaveTemplateInformationResult result)
        {
            this.UpdateLocation(result.Locations.OfType<Group>());
        }

        /// <summary>
        /// Updates location proeprty
        /// </summary>
        /// <param name="group">group</param>
        public void UpdateLocation(IEnumerable<Group> group)
        {
            // Queued at background priority, so it runs on the UI thread after any pending updates
            // even when called from a background thread.
            Application.Current.Dispatcher.BeginInvoke(Threading.DispatcherPriority.Background,
               new Action(() =>
               {
                   this.Locations = group.ToList();
                   this.locationLoaded = true;
                   // The skip flag stops the setter from validating the joined name or treating it
                   // as typed by the user, so no folders are locked again. Names are joined in
                   // identifier order.
                   this.skipLocationValidation = true;
                   this.FullLocationsName = Helper.GetFullNameLocation(this.Locations.OrderBy(l => l.Identifier));
                   this.skipLocationValidation = false;
               }));
        }

        /// <summary>
        /// Validates template location
        /// </summary>
        /// <param name="locationPath">location path</param>
        public string ValidateLocation(string locationPath)
        {
            string error = string.Empty;

            // Since location loading has not been loaded yet
            if (this.ParentDialogViewModel.IsLoadingInProgress || !this.locationLoaded)
            {
                return error;
            }

            this.ValidationInProgress = true;

            // An empty or blank location is the only error returned directly; ValidationInProgress
            // is reset here because no asynchronous step follows.
            if (string.IsNullOrWhiteSpace(this.FullLocationsName.Trim()))
            {
                this.ValidationInProgress = false;
                error = Strings.DuplicateTemplateLocationEmptyError;
                return error;
            }

            if (!string.IsNullOrWhiteSpace(locationPath) && !this.skipLocationValidation)
            {
                // If location map is not loaded, then load it and then validate
                if (!allLocationGroupsMap.Any())
                {
                    // The first check after the map was emptied fetches the root folder; Locations
                    // and the typed path go along as arguments for OnRoot.
                    this.Context.Query<Root>(new GetRoot() { Target = this.Model }, this.OnRoot, this.Locations, locationPath);
                }
                else
                {
                    this.ValidateUserEnteredLocationPath(locationPath);
                }
            }

            // Returns empty when a check was started, so the setter clears the location error
            // until the asynchronous result arrives.
            return error;
        }

        /// <summary>
        /// Handles root folder load for locations
        /// </summary>
        /// <param name="root">root element</param>
        /// <param name="e">event args</param>
        private void OnRoot(Root root, params object[] e)
        {
            Application.Current.Dispatcher.BeginInvoke(Threading.DispatcherPriority.Background,
               new Action(() =>
               {
                   // e[0] holds the Locations list and e[1] the typed path, in the order
                   // ValidateLocation passed them.
                   var locations = (List<Group>)e[0];
                   SaveLocationViewModel locationViewModel = new SaveLocationViewModel(this.Locations, this.Frame, false);
                   this.AddSaveLocationViewModel(locationViewModel);
                   // The root node starts expanded, and walking the folder tree runs on a
                   // thread-pool thread through the delegate's BeginInvoke, so the UI is not held
                   // up.
                   new Action<SaveLocationNodeViewModel, string>(this.LoadAllGlobalTemplateFolders).BeginInvoke(
                       new SaveLocationNodeViewModel(root, locationViewModel, this.Context.ViewFrame) { IsExpanded = true },
                       e[1].ToString(), null, null);
               }));
        }

        /// <summary>
        /// Loads global tempelat folders
        /// </summary>
        /// <param name="rootViewModel">root view model</param>
        /// <param name="enteredPath">entered path</param>
        private void LoadAllGlobalTemplateFolders(SaveLocationNodeViewModel rootViewModel, string enteredPath)
        {
            // The whole tree is added to the shared map before the path is checked, so every
            // folder can be found by its full path.
            this.AddLocations(rootViewModel);
            this.ValidateUserEnteredLocationPath(enteredPath);
        }

        /// <summary>
        /// Adds locations proeprty to map
        /// </summary>
        /// <param name="locationVm">location view model</param>
        private void AddLocations(SaveLocationNodeViewModel locationVm)
        {
            // Recursive: each node replaces any earlier entry under its full path, then its
            // children are added, so reloading a folder refreshes its Group.
            if (allLocationGroupsMap.ContainsKey(locationVm.FullPath))
            {
                allLocationGroupsMap.Remove(locationVm.FullPath);
            }

            allLocationGroupsMap.Add(locationVm.FullPath, locationVm.Model);
            foreach (var location in locationVm.Adapter.Collection)
            {
                this.AddLocations(location);
            }
        }

        /// <summary>
        /// Validates user entered location path
        /// </summary>
        /// <param name="locationPath">location path</param>
        private void ValidateUserEnteredLocationPath(string locationPath)
        {
            List<Group> newLocations = new List<Group>();

            string error = string.Empty;
            // Paths are separated by semicolons and leading spaces are ignored, so "path1; path2"
            // is read as "path1" and "path2". Blank parts are skipped.
            foreach (var item in locationPath.ToString().Split(';'))
            {
                string location = item.TrimStart();
                if (!string.IsNullOrWhiteSpace(location))
                {
                    // Matching is exact and case-sensitive. The first unknown path stops the loop,
                    // and the message quotes the part as it was typed.
                    var key = allLocationGroupsMap.Keys.Where(x => x == location).FirstOrDefault();
                    if (key == null)
                    {
                        error = "Location \"" + item + "\" is invalid";
                        break;
                    }
                    else
                    {
                        var group = allLocationGroupsMap[key];
                        newLocations.Add(group);

                        // Only a path typed by the user locks its folder; a group already in the
                        // dialog's SelectedGroups is neither locked again nor added twice.
                        if (this.isUserEnteredLocation)
                        {
                            if (!this.ParentDialogViewModel.SelectedGroups.Contains(group))
                            {
                                this.Frame.DomainObjectService.ExecuteCommand(
                                    new SetViewFrameLock() { Target = group, Purpose = Strings.DuplicateTemplate }
                                 );

                                this.ParentDialogViewModel.SelectedGroups.Add(group);
                            }
                        }
                    }
                }
            }

            // The result is applied on the UI thread. On success Locations is replaced by the
            // resolved groups; on error the row is kept in edit mode and Locations is left
            // unchanged.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (string.IsNullOrWhiteSpace(error))
                {
                    this.Locations.Clear();
                    this.Locations.AddRange(newLocations);
                    this.RemoveValidationErrors(LocationsPropertyName);
                    this.RaiseViewModelPropertyChanged(() => this.FullLocationsName);
                }
                else
                {
                    Result result = new Result
                    {
                        IsSuccess = false,
                        ReasonForFailure = error
                    };

                    this.ValidateObject(result, LocationsPropertyName);

                    // refresh the view to show error
                    this.IsEditing = true;
                    this.RaiseViewModelPropertyChanged(() => this.FullLocationsName);
                }

                this.ValidationInProgress = false;
                this.EnableDisableOkButton();
            }));
        }

        /// <summary>
        /// Adds save location view model to list
        /// </summary>
        /// <param name="locationViewModel">location view model</param>
        private void AddSaveLocationViewModel(SaveLocationViewModel locationViewModel)
        {
            // The list is created on first use.
            if (this.saveLocationsViewModels == null)
            {
                this.saveLocationsViewModels = new List<SaveLocationViewModel>();
            }

            this.saveLocationsViewModels.Add(locationViewModel);
        }

        /// <summary>
        /// Clears save location view models when Duplicate All operation is completed
        /// </summary>
        public void ClearSaveLocationViewModels()
        {
            // Each model is disposed, with null entries skipped, and the list is emptied so it can
            // be reused.
            if (this.saveLocationsViewModels != null)
            {
                this.saveLocationsViewModels.ForEach(item => item?.Dispose());
                this.saveLocationsViewModels.Clear();
            }
        }
        #endregion Save Location

        #region identifier version unique name map

        /// <summary>
        /// Gets or sets identifier version map to cache unique combinations of id
        /// </summary>
        private static Dictionary<string, List<string>> IdentifiersVersionsMap = new Dictionary<string, List<string>>();

        /// <summary>
        /// While set, the identifier and version setters store proposed values without uniqueness
        /// checks; UpdateIdentifierVersion clears it after storing a proposed version.
        /// </summary>
        private bool proposingNewIdVersion;

        private bool disableEditIdVersion;
        private bool locationLoaded;
        /// <summary>
        /// Lets Action clear the pair without raising the empty-version error.
        /// </summary>
        private bool skipEmptyIdVersionValidation;
        /// <summary>
        /// Set only around UpdateLocation's write of FullLocationsName, to tell generated values
        /// apart from typed ones.
        /// </summary>
        private bool skipLocationValidation;
        private bool isUserEnteredLocation = false;

        /// <summary>
        /// Adds current id and version to map if not empty
        /// </summary>
        private void AddIdVersionToMap()
        {
            // Nothing is stored while either value is empty; otherwise the row's previous entry is
            // replaced. For example, Id "12" stores ["Pump_copy", "1.0.0", "Pump"].
            if (!string.IsNullOrEmpty(this.newIdentifier) && !string.IsNullOrEmpty(this.newVersion))
            {
                if (IdentifiersVersionsMap.ContainsKey(this.Id))
                {
                    IdentifiersVersionsMap.Remove(this.Id);
                }

                IdentifiersVersionsMap.Add(this.Id, new List<string> { this.newIdentifier, this.newVersion, this.Identifier });
            }
        }

        /// <summary>
        /// Clears the map at the closing of dighlog
        /// </summary>
        public static void ClearIdVersionMap()
        {
            if (IdentifiersVersionsMap != null)
            {
                IdentifiersVersionsMap.Clear();
            }
        }

        #endregion identifier version unique name map

        #region Proposing For ID, Version, Location

        /// <summary>
        /// Proposes new identifer version for duplicate
        /// </summary>
        public void ProposeNewIdentifierVersion()
        {
            // The proposing flag stays set until UpdateIdentifierVersion stores the version, so
            // intermediate values skip uniqueness checks.
            this.proposingNewIdVersion = true; // Set that we are proposing new Id and version
            this.ParentDialogViewModel.OperationInProgress(true);
            this.ParentDialogViewModel.BusyText = string.Empty;

            string proposedId = this.GetNewProposedIdentifier();
            string version = this.Version;
            // A changed identifier starts again at "1.0.0"; an unchanged one asks for options
            // based on the current version.
            if (!proposedId.Equals(this.Identifier))
            {
                version = "1.0.0";
            }

            // Locations are not needed here, so the save-options query skips them and only
            // supplies candidate versions.
            var invocation = this.Frame.DomainObjectService.ExecuteQuery(new GetSaveOptions() { Identifier = proposedId, Version = version, SkipLocationLoad = true });
            invocation.ProceedWith(() =>
            {
                // Order of update is the identifier first and then the version,
                // so that on any exceptions, the Template View Model knows that the
                // version has not yet been fully updated (or updated at all) and should not
                // attempt to validate the identifier / version combination
                // (This avoids peculiar results when trying to propose new identifier
                //  and version for templates that were not saved the first time).
                this.UpdateIdentifierVersion(((ResultObject<SaveTemplateInformationResult>)invocation.Result).Result);
            });

            // During Duplicate All the dialog ends the busy state itself, so single proposals do
            // not end it early.
            invocation.OnInvocationCompleted(() =>
            {
                if (!this.ParentDialogViewModel.DuplicateAllInProgress)
                {
                    this.ParentDialogViewModel.OperationInProgress(false);
                }
            });
        }

        /// <summary>
        /// Return new proposed identifier by prepending/appending prefix/suffix
        /// </summary>
        /// <returns>New proposed identifier</returns>
        private string GetNewProposedIdentifier()
        {
            string proposedId = this.Identifier;

            // Every leading '$' is removed, so "$$Motor" gives "Motor".
            if (this.Identifier.StartsWith("$"))
            {
                proposedId = this.Identifier.TrimStart('$');
            }

            // An invalid dialog prefix or suffix is ignored. Otherwise, for example, "$Motor" with
            // prefix "New_" gives "New_Motor".
            if (!this.ParentDialogViewModel.IdentifierPrefixSuffixHasError)
            {
                if (this.ParentDialogViewModel.IsIdentifierPrefix)
                {
                    proposedId = this.ParentDialogViewModel.IdentifierPrefixSuffix + proposedId;
                }
                else if (this.ParentDialogViewModel.IsIdentifierSuffix)
                {
                    proposedId = proposedId + this.ParentDialogViewModel.IdentifierPrefixSuffix;
                }
            }

            return proposedId;
        }

        /// <summary>
        /// Applys identifier prefix suffix to new identifier
        /// </summary>
        /// <returns>true if validated successfully</returns>
        public bool ApplyIdentifierPrefixSuffixToNewIdentifier()
        {
            bool isValid = true;

            // Only Duplicate rows are changed; other rows are skipped but their children are still
            // visited.
            if (this.action == DuplicateActionType.Duplicate)
            {
                // The affix applied last time is removed first, so switching from prefix "A_" to
                // "B_" turns "A_Pump" into "B_Pump" rather than "B_A_Pump".
                string newIdentifierWithoutRemovedPrefixSuffix = this.RemoveLastIdentifierPrefixSuffix();

                // Apply new identifier with empty suffix
                this.prefixSufixApplyInProgress = true;
                // Setting NewIdentifierWithoutPrefixSuffix adds the current affix and starts
                // validation; the flag makes the validation callbacks record affix errors.
                if (newIdentifierWithoutRemovedPrefixSuffix != null)
                {
                    this.NewIdentifierWithoutPrefixSuffix = newIdentifierWithoutRemovedPrefixSuffix;
                }

                // Set isPrefix and PreviousIdentifierPrefixSuffix
                this.SetIdentifierPrefixSuffixPreviousState();
            }

            // isValid is never changed, so every call returns true and each dependency subtree is
            // visited; hidden interface children are not in Dependencies and get the affix in
            // ShowHideChildInterfaces.
            foreach (var dependency in this.Dependencies)
            {
                if (!dependency.ApplyIdentifierPrefixSuffixToNewIdentifier())
                {
                    break;
                }
            }

            return isValid;
        }

        /// <summary>
        /// It does nothing but removes identifier from 'NewIdentifier' based on Isprefix / IsSuffix
        ///  It has nothing to do with IdentifierPrefixSuffixText
        /// </summary>
        /// <returns>returns New indentifer with previous prefix/suffix</returns>
        private string RemoveLastIdentifierPrefixSuffix()
        {
            string newIdentifier = this.NewIdentifier;

            // With no affix recorded the identifier is returned as it is.
            if (string.IsNullOrWhiteSpace(this.previousIdentifierPrefixSuffix))
            {
                return newIdentifier;
            }

            if (this.isPreviousStateIdentifierPrefix)
            {
                // A recorded prefix is removed only when actually present: prefix "A_" turns
                // "A_Pump" into "Pump" and leaves "Pump" unchanged.
                if (this.NewIdentifier.StartsWith(this.previousIdentifierPrefixSuffix))
                {
                    newIdentifier = this.NewIdentifier.Remove(0, this.previousIdentifierPrefixSuffix.Count());
                }
            }
            else
            {
                if (this.NewIdentifier.EndsWith(this.previousIdentifierPrefixSuffix))
                {
                    // Returns New identifier without previous identifier prefix suffix
                    int index = this.previousIdentifierPrefixSuffix.Count();
                    newIdentifier = this.NewIdentifier.Remove(this.NewIdentifier.Length - index, index);
                }
            }

            return newIdentifier;
        }

        /// <summary>
        /// Sets preivous state IsPrefix and PreviousIdentifierPrefixSuffix
        /// </summary>
        private void SetIdentifierPrefixSuffixPreviousState()
        {
            // If neither prefix nor suffix is selected, the earlier kind is kept while the
            // recorded text is still replaced.
            if (this.ParentDialogViewModel.IsIdentifierPrefix)
            {
                this.isPreviousStateIdentifierPrefix = true;
            }
            else if (this.ParentDialogViewModel.IsIdentifierSuffix)
            {
                this.isPreviousStateIdentifierPrefix = false;
            }

            this.previousIdentifierPrefixSuffix = this.ParentDialogViewModel.IdentifierPrefixSuffix;
        }

        /// <summary>
        /// Updates the Identifier and Version Properties
        /// </summary>
        /// <param name="result">Save Template Information result</param>
        private void UpdateIdentifierVersion(SaveTemplateInformationResult result)
        {
            // An identifier already present, for example one restored after a cancelled Replace,
            // is left as it is; only an empty one receives the proposal.
            if (string.IsNullOrEmpty(this.NewIdentifier))
            {
                this.NewIdentifier = this.GetNewProposedIdentifier();
                this.proposedNewIdentifier = this.NewIdentifier;

                // Apply Empty Prefix/Suffix and propose new identifier
                bool isValidated = false;
                // The affix is split off again so the editable cell shows only the base part. For
                // example, "New_Motor" with prefix "New_" shows "Motor"; the proposing flag stops
                // the setter from adding "New_" a second time.
                if (!this.ParentDialogViewModel.IdentifierPrefixSuffixHasError && !string.IsNullOrWhiteSpace(this.ParentDialogViewModel.IdentifierPrefixSuffix))
                {
                    if (this.ParentDialogViewModel.IsIdentifierPrefix && this.proposedNewIdentifier.StartsWith(this.ParentDialogViewModel.IdentifierPrefixSuffix))
                    {
                        this.NewIdentifierWithoutPrefixSuffix = this.proposedNewIdentifier.Remove(0, this.ParentDialogViewModel.IdentifierPrefixSuffix.Count());
                        isValidated = true;
                    }
                    else if (this.ParentDialogViewModel.IsIdentifierSuffix && this.proposedNewIdentifier.EndsWith(this.ParentDialogViewModel.IdentifierPrefixSuffix))
                    {
                        int index = this.ParentDialogViewModel.IdentifierPrefixSuffix.Count();
                        this.NewIdentifierWithoutPrefixSuffix = this.proposedNewIdentifier.Remove(this.proposedNewIdentifier.Length - index, index);
                        isValidated = true;
                    }
                }

                // When no affix was found, the whole proposal becomes the base part and the affix
                // state is left as it was.
                if (!isValidated)
                {
                    this.NewIdentifierWithoutPrefixSuffix = this.proposedNewIdentifier;
                }
                else
                {
                    // Set IsPrefix and PrefixSuffix
                    this.SetIdentifierPrefixSuffixPreviousState();
                }
            }

            if (string.IsNullOrEmpty(this.NewVersion))
            {
                // The first version returned by the server is proposed, except that an empty new
                // identifier falls back to "1.0.0".
                List<System.Version> newVersion = result.Versions;
                this.proposedNewVersion = newVersion[0].ToString();
                if (this.NewIdentifier == string.Empty)
                {
                    this.proposedNewVersion = "1.0.0";
                }

                this.NewVersion = this.proposedNewVersion;
                // Loading and proposing both end only when a version was actually proposed; an
                // existing version leaves both flags as they were.
                this.loading = false;
                this.proposingNewIdVersion = false;
            }

            // The proposed pair enters the static map without a server check, so rows validated
            // later are compared against it.
            this.AddIdVersionToMap();
        }

        #endregion Proposing For ID, Version, Location

        #region Schematic Specific Templates

        /// <summary>
        /// Setting up the parent path to all element
        /// </summary>
        /// <param name="locationGroup">selected group</param>
        public void SetParentPathToAllElements(IEnumerable<Group> locationGroup)
        {
            foreach (var dependency in this.ParentDialogViewModel.AllDependencies)
            {
                // Only Duplicate rows in the flat list are moved; rows set to None or Replace keep
                // their locations.
                if (dependency.Action == DuplicateActionType.Duplicate)
                {
                    dependency.UpdateLocation(locationGroup);
                }
            }
        }


        /// <summary>
        /// Loads the location of interface template
        /// </summary>
        public void LoadInterfaceTemplateLocation()
        {
            // Only rows without a location send a query; the recursion into Dependencies still
            // runs for every row.
            if (string.IsNullOrEmpty(this.FullLocationsName))
            {
                var invocation = this.Frame.DomainObjectService.ExecuteQuery(new GetSaveOptions()
                { Identifier = this.Identifier, Version = this.Version, SkipVersionLoad = true });

                invocation.ProceedWith(() =>
                {
                    this.UpdateLocations(((ResultObject<SaveTemplateInformationResult>)invocation.Result).Result);
                });
            }

            // Load dependencies, if any
            foreach (var dependency in this.Dependencies)
            {
                dependency.LoadInterfaceTemplateLocation();
            }
        }

        #endregion Schematic Specific Templates

        #region load location

        /// <summary>
        /// Loads the template location with template identifier and version
        /// </summary>
        /// <param name="isReplace">indicates Whether template is Replace or not</param>
        public void LoadLocation(bool isReplace = false)
        {
            string id = this.Identifier;
            string version = this.Version;

            // For a replacement, the location shown is that of the replacing template, so the new
            // identifier and version are used.
            if (isReplace)
            {
                id = this.NewIdentifier;
                version = this.NewVersion;
            }

            var invocation = this.Frame.DomainObjectService.ExecuteQuery(new GetSaveOptions()
            { Identifier = id, Version = version, SkipVersionLoad = true });

            invocation.ProceedWith(() =>
            {
                this.UpdateLocations(((ResultObject<SaveTemplateInformationResult>)invocation.Result).Result);
            });

            // Load dependencies, if any
            foreach (var dependency in this.Dependencies)
            {
                // Children always load their own locations, since only this row is being replaced.
                dependency.LoadLocation();
            }

            // Done to avoid multiple progress issue in replace
            if (isReplace)
            {
                // Ends the busy state started by GetCatalogOnActionReplaceSwitch for a
                // replacement. This runs right after the queries are sent, not when they finish.
                this.ParentDialogViewModel.OperationInProgress(false);
            }
        }

        #endregion load location

        #region Action Switch Case Methods


        /// <summary>
        /// Gets whether the template or any of its child templates has been modified
        /// </summary>
        /// <returns>true if the template or any of its children is modified</returns>
        public bool IsAnyChildTemplateModified()
        {
            // Depth-first: returns true as soon as this row or any descendant has been modified.
            if (this.IsModified)
            {
                return true;
            }

            foreach (var dependency in this.Dependencies)
            {
                if (dependency.IsAnyChildTemplateModified())
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Handles Action Selection Change event
        /// </summary>
        /// <param name="args">event args</param>
        private void ActionSelectionChanged(SelectionChangedEventArgs args)
        {
            // Only a real switch, with both an added and a removed item, is inspected; the first
            // selection during binding is ignored.
            if (args.AddedItems.Count > 0 && args.RemovedItems.Count > 0)
            {
                if (this.HasErrors)
                {
                    this.RaiseViewModelPropertyChanged("Action");
                    return;
                }

                // The items are KeyValuePair entries whose Value is the action. Re-raising Action
                // makes the selector show the value the setter kept.
                if ((DuplicateActionType)((KeyValuePair<string, object>)args.AddedItems[0]).Value == DuplicateActionType.None && this.IsAnyChildTemplateActionNotNone())
                {
                    this.RaiseViewModelPropertyChanged("Action");
                    return;
                }
            }
        }

        /// <summary>
        /// Releases the lock on new template if template action is switched from Replace to something else
        /// </summary>
        private void ReleaseReplaceTemplateLock()
        {
            // Releases the lock and removes the template from the dialog's list; nothing happens
            // when no replacement was chosen.
            if (this.templateToReplaceBy != null)
            {
                this.Frame.DomainObjectService.ExecuteCommand(
                                    new ReleaseViewFrameLock() { Target = this.templateToReplaceBy }
                                 );

                if (this.ParentDialogViewModel.SelectedTemplatesToReplaceBy.Contains(this.templateToReplaceBy))
                {
                    this.ParentDialogViewModel.SelectedTemplatesToReplaceBy.Remove(this.templateToReplaceBy);
                }
            }
        }

        /// <summary>
        /// Adds the current template view model to xml structure
        /// </summary>
        /// <param name="templatesElement">templates element</param>
        /// <param name="parentId">parent id</param>
        public void ToCatalogElement(XElement templatesElement, string parentId = "")
        {
            XElement templateElement = new XElement("Template");

            templateElement.Add(new XElement("Identifier", this.Identifier));
            templateElement.Add(new XElement("Version", this.Version));
            templateElement.Add(new XElement("Description", this.Description));
            templateElement.Add(new XElement("Signature", this.Signature));
            templateElement.Add(new XElement("Class", this.ClassName));
            templateElement.Add(new XElement("Type", this.Type));
            templateElement.Add(new XElement("State", this.State));
            templateElement.Add(new XElement("NewState", this.ParentDialogViewModel.NewTemplateState));
            templateElement.Add(new XElement("ChangeDescription", this.ParentDialogViewModel.ChangeDescriptionText));

            // The catalog attributes read from XML, including ID, are copied back, so the output
            // keeps the catalog's IDs.
            foreach (var entry in this.Attributes)
            {
                templateElement.Add(new XAttribute(entry.Key, entry.Value));
            }

            List<string> attributeList;
            // The Replace marker is written only for Replace rows; the new identifier and version
            // elements then describe the replacing template.
            if (this.Action == DuplicateActionType.Replace)
            {
                templateElement.Add(new XElement("Replace", true));
            }

            if (this.NewVersion.Count() > 0)
            {
                templateElement.Add(new XElement("NewVersion", this.NewVersion));
            }

            if (!string.IsNullOrEmpty(this.NewIdentifier))
            {
                templateElement.Add(new XElement("NewIdentifier", this.NewIdentifier));
            }

            // Location keys are joined with commas, for example keys "a" and "b" give "a,b".
            templateElement.Add(new XElement("Location", string.Join(",", ((IEnumerable<Group>)this.Locations).Select(a => a.Key))));
            if (!string.IsNullOrEmpty(parentId))
            {
                templateElement.Add(new XElement("ParentID", parentId));
            }

            // The dependency list holds the IDs of the visible children, plus the IDs of active
            // interfaces when interfaces are hidden, because hidden interfaces are not in
            // Dependencies.
            attributeList = new List<string>();
            if (this.Dependencies.Count > 0)
            {
                attributeList.AddRange(this.Dependencies.Select(d => d.Id));
            }

            if (!this.ParentDialogViewModel.IsShowChildInterfaceSelected) // Add interface only if does not show child interface
            {
                if (this.InterfaceDependencies.Where(a => a.Action != DuplicateActionType.None).Count() > 0)
                {
                    attributeList.AddRange(this.InterfaceDependencies.Where(a => a.Action != DuplicateActionType.None).Select(d => d.Id));
                }
            }

            if (attributeList.Count > 0)
            {
                templateElement.Add(new XElement("Dependencies", string.Join(",", attributeList)));
            }

            // All templates are added to the same parent element: each child follows its parent
            // and points back to it through ParentID rather than being nested.
            templatesElement.Add(templateElement);

            // Add dependencies recursively
            string currentId = XCatalog.GetAttributeValue(templateElement, "ID");
            // The ID read back from the copied attributes becomes each child's ParentID.
            foreach (var child in this.Dependencies)
            {
                child.ToCatalogElement(templatesElement, currentId);
            }

            // Add interfaces
            if (!this.ParentDialogViewModel.IsShowChildInterfaceSelected) // Add interface only if does not show child interface
            {
                // Hidden interfaces whose action is None are left out, just as they are left out
                // of the Dependencies list above.
                foreach (var interfaceViewModel in this.InterfaceDependencies.Where(a => a.Action != DuplicateActionType.None))
                {
                    interfaceViewModel.ToCatalogElement(templatesElement, currentId);
                }
            }
        }

        /// <summary>
        /// Replace Command execute
        /// </summary>
        private void ReplaceCommandExecute()
        {
            // If any descendant has validation errors, the browser is not opened and the action
            // falls back at once.
            if (this.IsAnyChildTemplateHasValidationErrors())
            {
                this.SetActionToPreviousAction();
                return; // Do not open browser if any validation problem
            }

            // Set again because the browser may also be opened through ReplaceCommand, without the
            // Action setter.
            this.replacingTemplate = true;

            TemplateBrowserDialog templateBrowserDialog = new TemplateBrowserDialog(this.Model, this.Frame)
            {
                Title = this.Identifier + ": Replace", // Template Name + Colon + Replace
                IconPath = (UIElement)FrameViewRegistrationService.GetResource(this.Frame.FrameId, this.GraphicDesign.GraphicResourceKey)
            };

            var templateBrowserDialogView = new JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views.TemplateBrowser()
            {
                DataContext = templateBrowserDialog,
                TitleIconVisibility = Visibility.Visible,
                IconPath = (UIElement)FrameViewRegistrationService.GetResource(this.Frame.FrameId, this.GraphicDesign.GraphicResourceKey),
                Title = templateBrowserDialog.Title
            };

            templateBrowserDialog.TemplateBrowser.OnEditorModeChange();

            // Only OK with a selected item that provides a base template goes on; Cancel restores
            // the earlier action below.
            if (ViewModelMessageServiceHelper.ShowDialogBlockingAll(this, templateBrowserDialogView, false) == MessageBoxResult.OK)
            {
                var baseTemplateProvider = templateBrowserDialog.TemplateBrowser.SelectedItem as IBaseTemplateProvider;
                if (baseTemplateProvider != null)
                {
                    var selectedTemplateToReplace = baseTemplateProvider.GetTargetBaseTemplate();

                    // Check whether selected baseTemplate is not the same as the updated one
                    var currentBaseTemplateToUpdate = this.TemplateModel;
                    string error = string.Empty;
                    // Replacing a template with itself, same identifier and same version, is
                    // refused.
                    if (selectedTemplateToReplace.Identifier == this.Identifier && selectedTemplateToReplace.Version.ToString() == this.Version)
                    {
                        error = string.Format(
                            CultureInfo.CurrentCulture,
                            Strings.MsgxUpdatexErrorxEqual,
                            new object[] { });
                    }

                    // Ifc template is replaced by Template or vice versa then fire an error dialog and return
                    if (selectedTemplateToReplace is Interface)
                    {
                        // These checks depend on TemplateModel having been fetched by
                        // GetBaseTemplate; converting between interface and template is refused in
                        // both directions.
                        if (currentBaseTemplateToUpdate is Template) // Ifc template is replaced by Template
                        {
                            error =
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    Strings.MsgxUpdatexErrorxConvert,
                                    new object[] { Strings.Interface, Strings.Template });
                        }
                    }

                    if (selectedTemplateToReplace is Template)
                    {
                        if (currentBaseTemplateToUpdate is Interface)
                        {
                            error =
                                string.Format(
                                    CultureInfo.CurrentCulture,
                                    Strings.MsgxUpdatexErrorxConvert,
                                    new object[] { Strings.Template, Strings.Interface });
                        }
                    }

                    // After a refusal, the row falls back only if no replacement was chosen
                    // before; an earlier replacement stays in place.
                    if (!string.IsNullOrEmpty(error))
                    {
                        this.replacingTemplate = false;
                        ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                            this.Frame,
                            error,
                            this.Identifier + ": Replace",
                            this.Frame.IconResourceKey,
                            MessageBoxButton.OK,
                            MessageBoxImage.Error,
                            MessageBoxResult.OK,
                            null,
                            null,
                            false,
                            double.NaN,
                            double.NaN,
                            false);

                        // Selected Replacing template is wrong, so set previous action
                        if (string.IsNullOrEmpty(this.NewIdentifier))
                        {
                            // Setting oldAction first makes the next Action set treat the change
                            // as coming from the earlier action, so the Duplicate branch does not
                            // clear the pair that is restored here.
                            this.oldAction = this.previousActionBeforeReplace;

                            // Restore the identifier and version that were cleared when switching from Duplicate
                            if (this.oldAction == DuplicateActionType.Duplicate)
                            {
                                this.NewIdentifier = this.previousNewIdentifier;
                                this.NewVersion = this.previousNewVersion;
                            }

                            this.SetActionToPreviousAction();
                        }

                        return;
                    }

                    // Since Identifier & version different, no need for Id version validation
                    this.BorderVisibility = Visibility.Collapsed; // So that we can edit Id and version
                    // The chosen template's identifier and version are shown read-only and the
                    // location cannot be edited. replacingTemplate is still true while they are
                    // set, so no uniqueness check runs.
                    this.DisableIdentifierOnReplace = true; // So id and version are disabled
                    this.EnableLocation = false; // So that location button is disabled
                    this.NewIdentifier = selectedTemplateToReplace.Identifier;
                    this.NewVersion = selectedTemplateToReplace.Version.ToString();
                    this.replacingTemplate = false;

                    // As with a child Duplicate, picking a replacement forces a parent that is
                    // still None to Duplicate.
                    if (this.ParentTemplate?.Action == DuplicateActionType.None)
                    {
                        this.ParentTemplate.ActionFontStyle = "Italic";
                        this.ParentTemplate.ActionFontWeight = "Bold";
                        this.ParentTemplate.IsSystemChange = true;
                        this.ParentTemplate.Action = DuplicateActionType.Duplicate;
                    }

                    // The current children leave the flat list as None rows flagged
                    // RemovedDuringReplace, before the replacing template's own dependencies are
                    // loaded below.
                    this.RemoveFromAllDependenciesFlatList();

                    // Load Replace Template Dependencies once the Identifier and version for Replace are selected 
                    this.GetCatalogOnActionReplaceSwitch(this.NewIdentifier, this.NewVersion, true);

                    // The reference is kept for ReleaseReplaceTemplateLock, and the dialog's list
                    // records every template chosen as a replacement.
                    this.templateToReplaceBy = selectedTemplateToReplace; // Keep a reference to be able to unlock on action switch or Cancel
                    this.ParentDialogViewModel.SelectedTemplatesToReplaceBy.Add(selectedTemplateToReplace);

                    if (this.ParentTemplate != null)
                    {
                        this.ParentTemplate.IsSystemChange = false;
                    }
                }
            }
            else
            {
                // Cancelling ends the replacement and, if none was chosen before, restores the
                // earlier action and values as in the refusal path.
                this.replacingTemplate = false;
                if (string.IsNullOrEmpty(this.NewIdentifier))
                {
                    this.oldAction = this.previousActionBeforeReplace;

                    // Restore the identifier and version that were cleared when switching from Duplicate
                    if (this.oldAction == DuplicateActionType.Duplicate)
                    {
                        this.NewIdentifier = this.previousNewIdentifier;
                        this.NewVersion = this.previousNewVersion;
                    }

                    this.SetActionToPreviousAction();
                }
            }
        }

        /// <summary>
        /// Sets action to previous action on transition from replace
        /// </summary>
        private void SetActionToPreviousAction()
        {
            // Duplicate is required while any descendant is active, because the setter refuses
            // None in that case; otherwise the action from before Replace decides.
            if (this.IsAnyChildTemplateActionNotNone() || this.previousActionBeforeReplace == DuplicateActionType.Duplicate)
            {
                this.Action = DuplicateActionType.Duplicate;
            }
            else
            {
                this.Action = DuplicateActionType.None;
            }

            // Raised again so the selector is refreshed even when the setter's guard returned
            // without notifying.
            this.RaiseViewModelPropertyChanged("Action");
        }

        /// <summary>
        /// Shows or hides child interfaces from the view
        /// </summary>
        /// <param name="showOrHide">flag to determine show or hide child interface</param>
        public void ShowHideChildInterfaces(bool showOrHide)
        {
            if (showOrHide) // Add child interfaces to Dependencies
            {
                this.showingChildInterfaces = true;
                foreach (var childInterface in this.InterfaceDependencies)
                {
                    // Hidden interfaces missed earlier prefix or suffix passes, so the current
                    // affix is applied before they are shown.
                    childInterface.ApplyIdentifierPrefixSuffixToNewIdentifier();
                    this.Dependencies.SortedAdd(childInterface, this.comparer);
                }

                // If Replace , disable interfaces
                foreach (var childTemplate in this.Dependencies)
                {
                    // Interface children under a Replace parent or a disabled parent are locked.
                    if (childTemplate.ParentTemplate.Action == DuplicateActionType.Replace || childTemplate.ParentTemplate.DisableAction)
                    {
                        if (childTemplate.Type == Strings.InterfaceModel)
                        {
                            childTemplate.ActionNonEditable = true;
                            childTemplate.DisableAction = true;
                        }
                    }

                    childTemplate.ShowHideChildInterfaces(showOrHide);
                }
            }
            else // Remove child interfaces from Dependencies
            {
                foreach (var childInterface in this.InterfaceDependencies)
                {
                    // Only interfaces currently present are removed, together with the interface
                    // children they had shown themselves.
                    var index = this.Dependencies.IndexOf(childInterface);
                    if (index >= 0)
                    {
                        var dependencyItem = this.Dependencies[index];
                        this.RemoveChildInterfaces(dependencyItem);
                        this.Dependencies.Remove(childInterface);
                    }
                }

                foreach (var childTemplate in this.Dependencies)
                {
                    childTemplate.ShowHideChildInterfaces(showOrHide);
                }

                this.showingChildInterfaces = false;
            }
        }

        private void RemoveChildInterfaces(DuplicateTemplateViewModel childInterfaceTemplate)
        {
            // Recursive, so interfaces nested at any depth are removed from their parents' visible
            // lists.
            foreach (var interfaceDependency in childInterfaceTemplate.InterfaceDependencies)
            {
                childInterfaceTemplate.Dependencies.Remove(interfaceDependency);
                this.RemoveChildInterfaces(interfaceDependency);
            }
        }

        /// <summary>
        /// Sets Child Items Action To None
        /// </summary>
        private void SetChildItemsActionToNone()
        {
            // Each child is set to None and locked, and the same is done for its descendants.
            foreach (var dependency in this.Dependencies)
            {
                dependency.Action = DuplicateActionType.None;
                dependency.ActionNonEditable = true;
                dependency.DisableAction = true;
                dependency.SetChildItemsActionToNone();
            }
        }

        /// <summary>
        /// Remnoves all child templates dependency that whose actions are set from replace
        /// to duplicate row since they are no more dependent on parent
        /// </summary>
        private void RemoveFromAllDependenciesFlatList()
        {
            foreach (DuplicateTemplateViewModel dependency in this.Dependencies)
            {
                // Matched by reference; only children that are in the flat list are flagged, while
                // the recursion covers all descendants.
                var template = this.ParentDialogViewModel.AllDependencies.Where(x => x == dependency).FirstOrDefault();
                if (template != null)
                {
                    template.Action = DuplicateActionType.None;
                    template.RemovedDuringReplace = true;
                }

                dependency.RemoveFromAllDependenciesFlatList();
            }
        }

        /// <summary>
        /// Enabled Child Actions
        /// </summary>
        private void EnableChildItemsAction()
        {
            // Reverses SetChildItemsActionToNone, unlocking the action of every descendant.
            foreach (var dependency in this.Dependencies)
            {
                dependency.ActionNonEditable = false;
                dependency.DisableAction = false;
                dependency.EnableChildItemsAction();
            }
        }

        #endregion Action Switch Case Methods

        #region Dupliccate All

        /// <summary>
        /// Dupliccates all the items
        /// </summary>
        public void DuplicateAll()
        {
            foreach (var item in this.Dependencies)
            {
                // Each setter may force its parent to Duplicate as well, and may start a proposal
                // for a row whose pair is empty.
                item.Action = DuplicateActionType.Duplicate;
                item.DuplicateAll();
            }
        }

        /// <summary>
        /// Gets whether any child template has an action other than none
        /// </summary>
        /// <returns>true if any of the children's action is not currenlty none</returns>
        private bool IsAnyChildTemplateActionNotNone()
        {
            // Recursive over all descendants, so a grandchild's action prevents this row from
            // being set to None.
            return this.Dependencies.Any(x => x.Action != DuplicateActionType.None || x.IsAnyChildTemplateActionNotNone());
        }

        /// <summary>
        /// Gets whether any child template has validation errors
        /// </summary>
        /// <returns>true if any of the children has validation errors</returns>
        private bool IsAnyChildTemplateHasValidationErrors()
        {
            return this.Dependencies.Any(x => x.HasErrors || x.IsAnyChildTemplateHasValidationErrors());
        }

        #endregion Dupliccate All

        #region load catalog

        /// <summary>
        /// Get catalog on replace/ undo replace action switch case
        /// </summary>
        /// <param name="identifier">identifier</param>
        /// <param name="version">version</param>
        /// <param name="replace">Flag indicating whether called from replace switch case or undo replace</param>
        /// <param name="duplicateAll">Flag indicating whether called from duplicate all</param>
        private void GetCatalogOnActionReplaceSwitch(string identifier, string version, bool replace, bool duplicateAll = false)
        {
            // Only a new replacement shows the busy state; LoadLocation ends it.
            if (replace)
            {
                this.ParentDialogViewModel.OperationInProgress(true);
            }


            // The arguments reach LoadCatalog in the order replace, identifier, version,
            // duplicateAll.
            this.Context.Query<XElement>(
                new GetTemplateCatalog() { Identifier = identifier, Version = version },
                this.LoadCatalog, replace, identifier, version.ToString(), duplicateAll);
        }

        /// <summary>
        /// Loads the catalog
        /// </summary>
        /// <param name="catalog">xml catalog</param>
        /// <param name="args">arguments</param>
        private void LoadCatalog(XElement catalog, object[] args)
        {
            // Only args[0], args[1] and args[3] are read. An empty catalog returns before any
            // dependency or location reload; otherwise locations are reloaded on a thread-pool
            // thread after the rebuild.
            bool replace = bool.Parse(args[0].ToString());
            string identifier = args[1].ToString();
            bool duplicateAll = bool.Parse(args[3].ToString());

            if (!catalog.HasElements)
            {
                return;
            }

            // Uses the first template element whose Identifier matches as the subtree root.
            XElement target = catalog.Descendants("Template").FirstOrDefault(
                x => x.Descendants("Identifier").FirstOrDefault().Value == identifier);

            if (target != null)
            {
                // The children are rebuilt from the catalog with this row as root, so this
                // instance is kept and only its children are replaced.
                this.Dependencies.Clear();
                this.InterfaceDependencies.Clear();
                this.LoadDependencies(catalog, target, true, replace, duplicateAll);

                // Children of a replacing template are locked to None; undoing a replacement
                // purges the flagged rows, except during Duplicate All.
                if (replace)
                {
                    this.SetChildItemsActionToNone();
                }
                else
                {
                    if (!duplicateAll)
                    {
                        this.ParentDialogViewModel.AllDependencies.RemoveAll(d => d.RemovedDuringReplace);
                    }
                }
            }

            (new Action<bool>(this.LoadLocation)).BeginInvoke(replace, null, null);
        }

        /// <summary>
        /// Loads  catalog dependencies
        /// </summary>
        /// <param name="xcatalog">xml catalog</param>
        /// <param name="xmlElement">xml catalog</param>
        /// <param name="root">determines whether root element or not</param>
        /// <param name="replace">determines whether called from replace</param>
        /// <param name="duplicateAll">determines whether called from duplicate all</param>
        /// <returns>returns duplicate template viewmodel</returns>
        private DuplicateTemplateViewModel LoadDependencies(XElement xcatalog, XElement xmlElement, bool root, bool replace, bool duplicateAll)
        {
            DuplicateTemplateViewModel duplicateTemplate = null;
            if (root)
            {
                // The root reuses this row, so its identifier, action and locations are kept.
                duplicateTemplate = this;
            }
            else
            {
                // Each new child row shares this row's model object and frame.
                duplicateTemplate = new DuplicateTemplateViewModel(this.Model, this.Frame, this.ParentDialogViewModel);
                duplicateTemplate.Attributes = XCatalog.GetAttributes(xmlElement);
                duplicateTemplate.IsRootTemplate = root;
                duplicateTemplate.Id = XCatalog.GetAttributeValue(xmlElement, "ID");
                duplicateTemplate.Identifier = XCatalog.GetValue(xmlElement, "Identifier");
                duplicateTemplate.Version = XCatalog.GetValue(xmlElement, "Version");
                duplicateTemplate.Description = XCatalog.GetValue(xmlElement, "Description");
                duplicateTemplate.Signature = XCatalog.GetValue(xmlElement, "Signature");
                duplicateTemplate.TemplateState = XCatalog.GetValue(xmlElement, "State");
                StateType stateType;
                // A missing or unparsable state defaults to Development.
                if (!Enum.TryParse<StateType>(XCatalog.TryGetValue(xmlElement, "State"), out stateType))
                {
                    stateType = StateType.Development;
                }

                duplicateTemplate.State = stateType;
                duplicateTemplate.Name = duplicateTemplate.Identifier + " (" + duplicateTemplate.Version.ToString() + ")";
                duplicateTemplate.SetClassName(XCatalog.GetValue(xmlElement, "Class"));
                // A child's Action is set before ParentTemplate is assigned, so the setter's
                // parent handling does not run here. Duplicate still triggers a proposal because
                // the new row's pair is empty.
                if (duplicateAll)
                {
                    duplicateTemplate.Action = DuplicateActionType.Duplicate;

                    this.ParentDialogViewModel.AllDependencies.Add(duplicateTemplate);
                    // Every row in the flat list with the same signature is set to Duplicate as
                    // well, so repeated templates share the action.
                    var items = this.ParentDialogViewModel.AllDependencies.Where(d => d.Signature == duplicateTemplate.Signature).ToList();
                    items.ForEach(x =>
                    {
                        x.Action = DuplicateActionType.Duplicate;
                    });
                }
                else
                {
                    // Children of a replacing template are marked italic bold and kept out of the
                    // flat list; other children are added to it.
                    duplicateTemplate.Action = DuplicateActionType.None;
                    if (replace)
                    {
                        duplicateTemplate.ActionFontStyle = "Italic";
                        duplicateTemplate.ActionFontWeight = "Bold";
                    }
                    else
                    {
                        this.ParentDialogViewModel.AllDependencies.Add(duplicateTemplate);
                    }
                }
            }

            // The dependencies value is a comma-separated list of IDs. For example, "3,7" resolves
            // the templates whose ID attribute is "3" and "7"; unmatched IDs are skipped.
            string dependencies = XCatalog.TryGetValue(xmlElement, "Dependencies");
            if (!string.IsNullOrEmpty(dependencies))
            {
                string[] dependencyIdArray = dependencies.Split(',');

                for (int index = 0; index < dependencyIdArray.Length; index++)
                {
                    string dependencyId = dependencyIdArray[index];

                    XElement target = xcatalog.Descendants("Template").FirstOrDefault(x => x.Attribute("ID").Value == dependencyId);
                    if (target != null)
                    {
                        DuplicateTemplateViewModel dependency = this.LoadDependencies(xcatalog, target, false, replace, duplicateAll);
                        // The parent link is set only after the child's subtree has been built.
                        dependency.ParentTemplate = duplicateTemplate;

                        if (dependency.Type == Strings.InterfaceModel)
                        {
                            duplicateTemplate.InterfaceDependencies.Add(dependency);

                            // Interfaces always go to InterfaceDependencies, and into Dependencies
                            // only while this row is showing child interfaces.
                            if (this.showingChildInterfaces)
                            {
                                duplicateTemplate.Dependencies.SortedAdd(dependency, this.comparer);
                            }
                        }
                        else
                        {
                            duplicateTemplate.Dependencies.SortedAdd(dependency, this.comparer);
                        }
                    }
                }
            }

            return duplicateTemplate;
        }
        #endregion load catalog
    }
}
