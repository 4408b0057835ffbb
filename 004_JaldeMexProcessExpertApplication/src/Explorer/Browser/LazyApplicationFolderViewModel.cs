using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.DragDrop;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.WPF;
using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;
using JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using LazyTemplateViewModel = JaldeMex.ProcessExpert.InstantiationWorkArea.TemplateBrowser.LazyTemplateViewModel;
using UpdateReplaceTemplateHelper = JaldeMex.ProcessExpert.InstantiationWorkArea.Helper.UpdateReplaceTemplateHelper;
using FolderParameterViewModel = JaldeMex.ProcessExpert.InstantiationWorkArea.Explorer.FolderParameterViewModel;
using FolderPropertiesFrameContent = JaldeMex.ProcessExpert.InstantiationWorkArea.Explorer.FolderPropertiesFrameContent;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser
{
    /// <summary>
    /// Lazy tree item for an application folder; the Folder model is cast once in the constructors
    /// and kept in the folder field, and most behaviour below reads that field rather than Model.
    /// </summary>
    public class LazyApplicationFolderViewModel : LazyFolderViewModel, IExpandOnDragOverHandler, IDropHandler, IDropTarget, IUiPropertyDisplayer, IReplaceTemplateHandler, IRenamable, ISingleTargetPasteHandler, IPasteTarget, IViewModel, IFeedbackProvider, IContextualHelpProvider, IDragDropToOpenFrame, IValidityStatus
    {
        /// <summary>
        /// Indicates the object is IsCanvas
        /// </summary>
        public bool IsCanvas { get; set; }

        /// <summary>
        /// Reference to replace template handler.
        /// </summary>
        public IUpdateReplaceTemplateHandler UpdateTemplateHandler { get; private set; }

        /// <summary>
        /// System key in case of the root folder, otherwise zero
        /// </summary>
        public long RootKey { get; set; }

        /// <summary>
        /// Backing flag for IsEditing; the setter acquires or releases the rename lock only when
        /// this value actually changes.
        /// </summary>
        private bool isEditing;

        /// <summary>
        /// Set by CancelRename and cleared when editing starts; while set, the next DisplayName
        /// assignment is swallowed and the flag reset, so the value written back after a cancelled
        /// edit is not sent as a rename.
        /// </summary>
        private bool isRenameCancelled;

        /// <summary>
        /// Model cast to Folder in both constructors; GetSystemKey, CanShowProperties, CanRename
        /// and the alias and description handling all read it.
        /// </summary>
        private readonly Folder folder;
        private bool cancelEditing;
        /// <summary>
        /// One-shot flag set by OnModelPropertyChanged so that the next Identifier assignment only
        /// stores the value pushed from the model instead of calling ProcessChangeName; the
        /// Identifier setter clears it after use.
        /// </summary>
        private bool propertyChangedFromCanvas;

        /// <summary>
        /// Holds the fault message of a failed rename while the message box is shown; the
        /// completion callback in ProcessChangeName resets it to null.
        /// </summary>
        public string NameChangeErrorIdentifier { get; set; }

        private string _aliasIdentifier;

        /// <summary>
        /// Alias text shown beside the name, wrapped in parentheses, e.g. alias P1 gives "(P1)", or
        /// empty when the folder has no alias; the constructors and OnModelPropertyChanged keep it
        /// in step with folder.Alias.
        /// </summary>
        [RaisePropertyChanged]
        public string AliasIdentifier
        {
            get
            {
                return _aliasIdentifier;
            }

            set
            {
                // Notification is raised only when the text really differs, so repeated alias
                // events with the same value cause no refresh.
                if (_aliasIdentifier != value)
                {
                    _aliasIdentifier = value;
                    RaiseViewModelPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Name of the model property that ProcessChangeName updates; both constructors set it to
        /// "Identifier".
        /// </summary>
        public string IdentifierKey { get; protected set; }

        /// <summary>
        /// True when any child in AllChildren is a LazyApplicationInstanceViewModel with
        /// InstanceErrorStatus set; OfType skips child folders, so their errors are not counted
        /// here.
        /// </summary>
        public bool FolderErrorStatus
        {
            get
            {
                bool hasErrorStatus = false;
                if (AllChildren.OfType<LazyApplicationInstanceViewModel>().Any(i => i.InstanceErrorStatus))
                {
                    hasErrorStatus = true;
                }

                return hasErrorStatus;
            }
        }

        /// <summary>
        /// The setter has three cases: the application root stores any value at once; a first value
        /// (identifier still null) or a value pushed from the model through
        /// propertyChangedFromCanvas is stored without a command; any other different value goes to
        /// ProcessChangeName and is not stored here.
        /// </summary>
        public override string Identifier
        {
            get
            {
                return identifier;
            }

            set
            {
                // Root items are renamed without a model command, so the value is stored and
                // notified directly.
                if (Model is Application.ApplicationRoot)
                {
                    identifier = value;
                    RaiseViewModelPropertyChanged(() => Identifier);                   
                }
                else if (identifier == null || propertyChangedFromCanvas)
                {
                    identifier = value;
                    RaiseViewModelPropertyChanged();
                    // Clearing the flag here keeps it one-shot; the next assignment made by the
                    // user takes the rename path again.
                    propertyChangedFromCanvas = false;
                }
                else if (!identifier.Equals(value))
                {
                    // The field keeps the old name here; it changes when the model reports the new
                    // Identifier through OnModelPropertyChanged, or is restored by the fault
                    // handler.
                    ProcessChangeName(identifier, value);
                    RaiseViewModelPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Returns iviewmodel representing this folder
        /// </summary>
        public override IViewModel ViewModel
        {
            get
            {
                // The item view model is cached after it is first created, so the filter settings
                // read below are applied only once for each item.
                if (ItemViewModel != null)
                {
                    return ItemViewModel;
                }

                // Only instance-browser construction info carries the main controller whose
                // user-level settings filter the tree; any other kind of construction info falls
                // back to the base view model at the end.
                InstanceBrowserLazyItemConstructionInfo lazyFolderViewModelConstructionInfo =
                    LazyConstructionInfo as InstanceBrowserLazyItemConstructionInfo;
                if (lazyFolderViewModelConstructionInfo != null)
                {
                    var instanceBrowserView = lazyFolderViewModelConstructionInfo.MainController as BrowserViewModel;
                    if (instanceBrowserView == null || instanceBrowserView.UserLevelSettings == null)
                    {
                        // no filters - shortcut to the base implementation of the Viewmodel
                        return base.ViewModel;
                    }

                    // This local shadows the folder field but refers to the same Model.
                    var folder = Model as Folder;
                    // set hierarchy level so the icon is always returned correctly
                    HierarchyLevel = GetHierarchyLevel(folder, instanceBrowserView.InitFolderHierarchy);
                    // Sorting and empty-folder display settings are copied from the browser onto
                    // this item before the child view model is created.
                    UsePlantStructureSorting = instanceBrowserView.UsePlantStructureSorting;
                    ShowEmptyFolder = instanceBrowserView.ShowEmptyFolder;

                    // create view model for item using filtered LazyFolderViewModelConstructionInfo
                    // to prevent recursion using empty owner
                    var displayableUserSettings = new LazyFolderViewModelConstructionInfo(instanceBrowserView.UserLevelSettings)
                    {
                        HierarchyLevel = HierarchyLevel,
                        Owner = null
                    };

                    // The factory builds the real item view model from the model, the frame, the
                    // parent context and the filtered settings; Owner was cleared above, so the
                    // new view model is not tied back to this item.
                    ItemViewModel = Frame.ViewModelFactory.CreateViewModel<IViewModel, object>(
                        Model,
                            Frame,
                            ItemConstructionInfo.LazyViewModelContextWithParent,
                            displayableUserSettings);
                    // Marks the view model as loaded so other code can tell that creation has
                    // already happened.
                    ViewModelLoaded = true;
                    // A top-level item without a parent shows its identifier as the display name
                    // of the created folder view model.
                    if (this.Parent == null)
                    {
                        ((FolderViewModel)ItemViewModel).DisplayName = identifier;
                    }

                    return ItemViewModel;
                }

                return base.ViewModel;
            }
        }

        /// <summary>
        /// Returns the system's key only for the root folder (the one without a parent) and 0 for
        /// every other folder, which is what RootKey holds; the constructors set the folder field
        /// before calling this.
        /// </summary>
        private long GetSystemKey(PeSystem system)
        {
            long systemkey = 0;
            if (folder.Parent == null)
            {
                systemkey = system.Key;
            }

            return systemkey;
        }

        /// <summary>
        /// Snapshot of FilteredChildren taken by RenameNewInstance;
        /// FilteredChildrenCollectionChanged compares the current children with it to find the one
        /// that was newly added.
        /// </summary>
        private List<ILazyItemViewModel> existingInstanceViewModels;

        /// <summary>
        /// Reacts to a change in the filtered children after RenameNewInstance: it finds the first
        /// child that is not in the snapshot, starts a drag-drop rename on it if it is an instance,
        /// scrolls the tree to it, and returns after that first new child.
        /// </summary>
        private void FilteredChildrenCollectionChanged(
            object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Nothing happens while IsCanvas is true; OnDrop resets the flag to false after a
            // reorder drop.
            if (IsCanvas == false)
            {
                List<ILazyItemViewModel> instances = FilteredChildren.ToList();
                // Once the list has grown past the snapshot the handler unsubscribes, so it
                // handles one addition for each RenameNewInstance call; e.g. a snapshot of 3 and
                // an event with 4 children unsubscribes and then renames the fourth child.
                if (instances.Count > existingInstanceViewModels.Count)
                {
                    FilteredChildren.CollectionChanged -= FilteredChildrenCollectionChanged;
                }

                foreach (ILazyItemViewModel lazyApplicationInstanceViewModel in instances)
                {
                    if (!existingInstanceViewModels.Contains(lazyApplicationInstanceViewModel))
                    {
                        var lazyInstanceViewModel = lazyApplicationInstanceViewModel as LazyApplicationInstanceViewModel;
                        if (lazyInstanceViewModel != null)
                        {
                            lazyInstanceViewModel.DragDropRename();

                            // Dispatcher.Invoke runs the assignment on the UI thread and waits for
                            // it, so the tree is told which item to bring into view before the
                            // handler returns.
                            System.Windows.Application.Current.Dispatcher.Invoke(() => EditorFrame.TreeViewBrowserViewModel.BringSelectedItemToView = lazyApplicationInstanceViewModel);
                        }

                        // The return happens for the first new child even when that child is not
                        // an instance view model, so any later new children in the same event are
                        // not looked at.
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Creates ApplicationFolder object
        /// </summary>
        /// <param name="lazyItemConstructionInfo">Instance Browser Construction info</param>
        public
            LazyApplicationFolderViewModel(
                InstanceBrowserLazyItemConstructionInfo
                    lazyItemConstructionInfo)
            : base(lazyItemConstructionInfo)
        {
            // Set before any rename can happen, because ProcessChangeName uses this key for the
            // property update.
            this.IdentifierKey = "Identifier";
            // The Model must be a Folder; this cast runs before GetSystemKey and the alias logic,
            // which both depend on the field.
            folder = (Folder)this.Model;
            RootKey = GetSystemKey(lazyItemConstructionInfo.System);
            // The display name starts from the identifier field as it stands after the base
            // constructor.
            displayName = identifier;
            // An alias that is empty or null gives an empty AliasIdentifier rather than "()".
            if (!string.IsNullOrEmpty(folder.Alias))
            {
                AliasIdentifier = string.Format(CultureInfo.InvariantCulture, "({0})", folder.Alias);
            }
            else
            {
                AliasIdentifier = string.Empty;
            }

            // For the root folder, the model's Description is overwritten with the explorer header
            // text from the application resources.
            if (this.folder.Parent == null)
            {
                this.folder.SetValue("Description", ApplicationWorkArea.Resources.ApplicationTextResources.ApplicationExplorerHeader);
            }

            // This overload subscribes only to ChildrenUpdated; it does not hook removals or
            // folder creation and leaves UpdateTemplateHandler unset.
            ChildrenUpdated += LazyApplicationFolderViewModelChildrenUpdated;
        }

        /// <summary>
        /// Creates Application Folder Object
        /// </summary>
        /// <param name="lazyItemConstructionInfo">Instance Browser Construction info</param>
        /// <param name="folderCollectionManager"></param>
        public LazyApplicationFolderViewModel(
                InstanceBrowserLazyItemConstructionInfo
                    lazyItemConstructionInfo,
                    IItemCollectionManager<Folder> folderCollectionManager)
                : base(lazyItemConstructionInfo, folderCollectionManager)
        {
            // The item starts busy; in this class, DoPaste's completion and ProcessChangeName's
            // completion clear the flag, and template drags onto a busy folder are refused in
            // CanDrop and GetDragOverInformation.
            this.IsBusy = true;
            // UpdateTemplateHandler is taken from the frame content only when that content is a
            // FrameViewModel; otherwise it stays null, and ReplaceTemplate passes that null on to
            // the helper.
            var frameViewModel = Frame.Content as FrameViewModel;
            if (frameViewModel != null)
            {
                this.UpdateTemplateHandler = frameViewModel.UpdateTemplateHandler;
            }

            // The same initialisation as the first constructor: identifier key, folder cast, root
            // key, display name, alias and root description.
            this.IdentifierKey = "Identifier";
            folder = (Folder)this.Model;
            RootKey = GetSystemKey(lazyItemConstructionInfo.System);
            displayName = identifier;
            if (!string.IsNullOrEmpty(folder.Alias))
            {
                AliasIdentifier = string.Format(CultureInfo.InvariantCulture, "({0})", folder.Alias);
            }
            else
            {
                AliasIdentifier = string.Empty;
            }

            if (this.folder.Parent == null)
            {
                this.folder.SetValue("Description", ApplicationWorkArea.Resources.ApplicationTextResources.ApplicationExplorerHeader);
            }

            ChildrenUpdated += LazyApplicationFolderViewModelChildrenUpdated;
            // Unlike the other constructor, removals here also recompute validity, and each new
            // child folder is sent to RenameNewFolder.
            ChildItemsRemoved += LazyApplicationFolderViewModelChildrenUpdated;
            ChildFolderCreated += RenameNewFolder;
        }

        private void ExpandFolder()
        {
            // Callback that CanDrop gives to AutoExpandTimer; it runs if the drag is still over
            // the folder when the timer fires.
            this.IsExpanded = true;
        }

        /// <summary>
        /// Update the validityStatus when there is a change in children
        /// </summary>
        /// <param name="sender">.The source of the event</param>
        /// <param name="e">.The event data.</param>
        private void LazyApplicationFolderViewModelChildrenUpdated(
            object sender,
            System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any change to the children recomputes HasValidationError, which then passes on up to
            // the parent folders.
            UpdateValidityStatus();
        }

        /// <summary>
        /// Reference to the EditorFrame that holds the TreeViewBrowserViewModel and handles the drag drop activity
        /// </summary>
        internal FrameViewModel EditorFrame
        {
            get
            {
                // Reaches the editor through the frame's context; this needs the frame to be an
                // IContextProvider whose ContextInfo is an ApplicationExplorerContext.
                return ((ApplicationExplorerContext)((IContextProvider)Frame).ContextInfo).Editor;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the folder
        /// is locked.
        /// </summary>
        public bool IsFolderLocked
        {
            get
            {
                // Read straight from the model's ShowLock; OnModelPropertyChanged raises its
                // change for every model property change, so the lock icon stays current.
                return folder.ShowLock;
            }
        }
        private string displayName;

        /// <summary>
        /// Value of DisplayName
        /// </summary>
        public string DisplayName
        {
            get
            {
                return displayName;
            }

            set
            {
                // A cancelled edit still writes the displayed text back; this branch takes that
                // one assignment, resets the flag, and sends no rename.
                if (isRenameCancelled)
                {
                    isRenameCancelled = false;
                }
                else if (displayName != value)
                {
                    // The text is trimmed before it is stored, e.g. "  Pump " becomes "Pump";
                    // assigning Identifier then starts the rename when the trimmed text differs
                    // from the current identifier.
                    string trimString = value.Trim();
                    displayName = trimString;
                    Identifier = displayName;
                    RaiseViewModelPropertyChanged(() => DisplayName);
                }
            }
        }

        /// <summary>
        /// Function to Rename Instance
        /// </summary>
        public virtual void Rename()
        {
            // Hands the switch to DispatchHelper's background queue rather than setting it inline;
            // setting IsEditing to true acquires the view-frame lock for the rename.
            DispatchHelper.DispatcherQueueBackground(
              () =>
              {
                  IsEditing = true;

              });
        }

        /// <summary>
        /// Acquire lock for a folder in Tree-View browser.
        /// </summary>
        private void AcquireLockForRename()
        {
            //Acquiring lock
            Frame.DomainObjectService.ExecuteCommand(new SetViewFrameLock()
            {
                Target = this.Model,
                Purpose = TextResources.ActionRename
            });
        }

        /// <summary>
        /// Release the lock acquired for a folder in Tree
        /// </summary>
        private void ReleaseLockForRename()
        {
            //Releasing lock
            Frame.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock()
            {
                Target = this.Model
            });
        }

        /// <summary>
        /// Expands the folder after the paste has completed
        /// </summary>
        /// <param name="pasteResult"></param>
        /// <param name="pasteDataItems"></param>
        /// <param name="failedDataItem"></param>
        /// <param name="ismultitargetPaste"></param>
        public void AfterPasteCompleted(Result pasteResult, List<CopyPasteDataItem> pasteDataItems, List<CopyPasteDataItem> failedDataItem, bool ismultitargetPaste)
        {
            // The paste result and item lists are ignored; expanding the folder makes the pasted
            // children visible.
            IsExpanded = true;
        }

        /// <summary>
        /// Checks whether paste is possible If possible return true.
        /// </summary>
        /// <returns>
        /// A tuple which contains information about operation permission and affect.
        /// True if paste is successful else false . And the same for returns affect.
        /// </returns>
        public Tuple<bool, bool> CanPaste()
        {
            // Paste is allowed only when clipboard data in the internal format exists, its first
            // item has a null or empty Domain, and the model is IPastable; both values of the
            // tuple carry the same answer.
            bool isValidForPaste = false;
            IList<CopyPasteDataItem> retrieveData = CopyPasteHelper.RetrieveDataInternalFormat();
            if (retrieveData != null)
            {
                var firstOrDefault = retrieveData.FirstOrDefault();
                // The null-conditional lets an empty list count as valid as well: FirstOrDefault
                // gives null, Domain evaluates to null and IsNullOrEmpty returns true.
                if (string.IsNullOrEmpty(firstOrDefault?.Domain))
                {
                    isValidForPaste = true;
                }
            }

            bool paste = isValidForPaste && this.Model is IPastable;
            return new Tuple<bool, bool>(paste, paste);
        }

        /// <summary>
        /// Marks the folder as busy before the paste
        /// </summary>
        public void BeforePaste()
        {
            this.IsBusy = true;
        }

        /// <summary>
        /// Pastes the copied items into this folder
        /// </summary>
        /// <param name="pasteCommand">The paste command.</param>
        /// <param name="pasteArgs">The paste arguments.</param>
        public void DoPaste(UserCommand pasteCommand, SingleTargetPasteArgs pasteArgs)
        {
            // The folder is marked busy before the command starts.
            BeforePaste();
            var pasteInvocation = Frame.DomainObjectService.ExecuteCommand(pasteCommand);
            // On success the folder is expanded through AfterPasteCompleted, with null failed
            // items and single-target mode.
            pasteInvocation.ProceedWith((Result res) =>
            {
                AfterPasteCompleted(res, pasteArgs.PasteDataItems, null, false);
                this.IsBusy = true;
            });
            // Faults go to ProcessFault; no message is shown from this class.
            pasteInvocation.HandleFaults(ProcessFault);
            // The busy flag is cleared in this completion callback, whatever the outcome of the
            // paste.
            pasteInvocation.PostInvocationCompleteHandleBusyStatus(
                () =>
                {
                    this.IsBusy = false;
                },
                true);
        }

        #region ExpandOnDragOver
        /// <summary>
        /// Checks whether an item is being dragged over a view and will expand after a 
        /// certain amount of time.
        /// </summary>
        /// <param name="dragDropInformation">The drag drop information.</param>
        /// <returns>The drag status.</returns>
        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            // Every path below assigns result, so a DragStatus is returned in each case.
            DragStatus result = null;
            bool isDragFromFolder = false;
            // Starts the auto-expand timer for drags of tree items and of templates; OnDragLeave
            // and OnDrop stop it.
            if (CanExpandOnDrag(dragDropInformation))
            {
                AutoExpandTimer.StartTimer(ExpandFolder);
            }
            
            // A drag from another application tree item is refused with a tooltip while the
            // source's editor tree has not finished loading.
            if (dragDropInformation.DragSource is LazyApplicationInstanceViewModel || dragDropInformation.DragSource is LazyApplicationFolderViewModel)
            {
                bool isTreeLoaded = dragDropInformation.DragSource is LazyApplicationInstanceViewModel ? ((LazyApplicationInstanceViewModel)dragDropInformation.DragSource).EditorFrame.TreeViewBrowserViewModel.Loaded
                    : ((LazyApplicationFolderViewModel)dragDropInformation.DragSource).EditorFrame.TreeViewBrowserViewModel.Loaded;
              
                DragStatus dragStatus = new DragStatus()
                {
                    DragDropValid = false,
                    Effects = DragDropEffects.None,
                    ShowInformation = true,
                    ShowInformationAsTooltip = true,
                    Information = string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.DragDisableTooltip)
                };

                if (!isTreeLoaded)
                {
                    result = dragStatus;
                    isDragFromFolder = true;
                }
            }

            // Otherwise a template dragged onto a busy folder is refused with the folder tooltip,
            // and any other drag gets DragDropUtility's default status.
            if (!isDragFromFolder)
            {
                if (dragDropInformation.DragSource is LazyTemplateViewModel && this.IsBusy)
                {
                    DragStatus dragStatus = new DragStatus()
                    {
                        DragDropValid = false,
                        Effects = DragDropEffects.None,
                        ShowInformation = true,
                        ShowInformationAsTooltip = true,
                        Information = string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.DragDisableOnFolderTooltip)
                    };

                    result = dragStatus;
                }
                else
                {
                    result = DragDropUtility.GetDragStatus(dragDropInformation, string.Empty);
                }
            }

            return result;
        }

        /// <summary>
        /// Stops the auto expand timer when the drag leaves the folder.
        /// </summary>
        public void OnDragLeave()
        {
            // Stops the pending expand, so a drag that only passes over the folder does not open
            // it.
            AutoExpandTimer.StopTimer();
        }
        #endregion
        /// <summary>
        /// Instance and folder items always allow expand-on-hover; any other LazyItemViewModel
        /// allows it only when GetTemplateFromItem on its model returns a Template; anything else
        /// gives false.
        /// </summary>
        private bool CanExpandOnDrag(DragDropInformation dragDropInformation)
        {
            bool expandOnDrag = false;

            if (dragDropInformation.DragSource is LazyApplicationInstanceViewModel || dragDropInformation.DragSource is LazyApplicationFolderViewModel)
            {
                expandOnDrag = true;
            }
            else
            {
                var lazyItemViewModel = dragDropInformation.DragSource as LazyItemViewModel;
                if (lazyItemViewModel != null)
                {
                    expandOnDrag = lazyItemViewModel.Model.GetTemplateFromItem() is Template;
                }
            }

            return expandOnDrag;
        }

        /// <summary>
        /// Can Show Properties
        /// </summary>
        /// <returns>Indicates whether this folder can be viewd in properties pane</returns>
        public bool CanShowProperties()
        {
            bool result = true;
            // The root folder, which has no parent, is never shown in the properties pane.
            if (folder.Parent == null)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Gets or sets a flag indicating whether the instance
        /// has properties being shown.
        /// </summary>
        public bool IsShowingProperties { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating whether the instance
        /// has properties being visible.
        /// </summary>
        public bool IsPropertiesVisible { get; set; }


        public bool ShowWarningMessage { get; set; }

        /// <summary>
        /// Before Renaming Set isRenameCancelled true for Original value.
        /// </summary>
        /// <param name="propertyName">The name of the editable value.</param>
        public void CancelRename(string propertyName)
        {
            // The property name is ignored; the flag turns the next DisplayName assignment into a
            // no-op.
            isRenameCancelled = true;
        }

        /// <summary>
        /// Before Renaming
        /// </summary>
        public virtual Tuple<bool, bool> CanRename()
        {
            // The root cannot be renamed; otherwise renaming is allowed only when zero or one item
            // is selected in the editor tree, and both tuple values agree.
            if (folder.Parent == null)
            {
                return new Tuple<bool, bool>(false, false);
            }

            if (this.EditorFrame.TreeViewBrowserViewModel.SelectedItems.Count <= 1)
            {
                return new Tuple<bool, bool>(true, true);
            }
            else
            {
                return new Tuple<bool, bool>(false, false);
            }
        }

        /// <summary>
        /// The key is first looked up as an ApplicationInstance in the object store, and that
        /// instance's parent is returned; if no instance is found, the same key is looked up as an
        /// ApplicationFolder and that folder, or null, is returned.
        /// </summary>
        public object GetTargetObject(string system, long key)
        {
            ApplicationInstance targetInstance = ClientContext.Instance.Host.CommunicationObject.ObjectStore.GetObject(new ObjUid(system, typeof(ApplicationInstance), key), Guid.Empty) as ApplicationInstance;
            return targetInstance == null ? (ClientContext.Instance.Host.CommunicationObject.ObjectStore.GetObject(new ObjUid(system, typeof(ApplicationFolder), key), Guid.Empty) as ApplicationFolder) : (object)targetInstance.Parent;
        }

        /// <summary>
        /// Builds the drag-over feedback: the position is chosen first (from the pointer for a
        /// sibling-folder reorder, otherwise into the folder), then the status is built from that
        /// position and the dragged items.
        /// </summary>
        public DragStatus GetDragOverInformation(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            IFormatProvider formatProvider = CultureInfo.CurrentCulture;
            // The dragged items come from DraggedItemsContext in the drag data; when it is absent,
            // only the position handling runs and an unfilled status is returned.
            var draggingItems = dragDropInformation.Data.GetData(typeof(DraggedItemsContext)) as DraggedItemsContext;
            LazyApplicationFolderViewModel dragSourceFolder =
                    dragDropInformation.DragSource as LazyApplicationFolderViewModel;
            // Exactly one dragged item, coming from a sibling folder (same parent, not this one),
            // is a reorder candidate, so the drop position follows the pointer height.
            if ((draggingItems != null) && (dragSourceFolder != null) && 
                (draggingItems.Items.Count == 1) && (dragSourceFolder.Parent == this.Parent) && (dragSourceFolder != this))
            {
                GetDragOverInformationForReorder(feedback, dragDropInformation);
            }
            else
            {
                // Every other drag is treated as a drop into this folder.
                dragDropInformation.CurrentDropPosition = DragDropPosition.IntoFolder;
                // Template drags onto a busy folder are refused here before any status is built.
                if (dragDropInformation.DragSource is LazyTemplateViewModel && this.IsBusy)
                {
                    DragStatus dragStatus = new DragStatus()
                    {
                        DragDropValid = false,
                        Effects = DragDropEffects.None,
                        ShowInformation = true,
                        ShowInformationAsTooltip = true,
                        Information = string.Format(CultureInfo.CurrentCulture,ApplicationTextResources.DragDisableOnFolderTooltip)
                    };
                    return dragStatus;
                }
            }

            StringBuilder informationBuilder = new StringBuilder();
            DragStatus status = new DragStatus();

            // For multiple selection
            if (null != draggingItems)
            {
                // Builds the tooltip text with the identifier of each dragged view model's model,
                // one per line.
                var draggedItemList =
                    draggingItems
                        .Items.OfType<IViewModel>();

                foreach (IViewModel item in draggedItemList)
                {
                    informationBuilder.AppendLine((item.Model as IIdentifiable)
                        .Identifier);
                }

                // Into the folder: the default status is used and, if it is valid, its text is
                // replaced by the identifier list without the trailing line break, e.g. items A
                // and B show "A" and "B" on two lines.
                if (dragDropInformation.CurrentDropPosition == DragDropPosition.IntoFolder)
                {
                    DragStatus result = DragDropUtility.GetDragStatus(dragDropInformation, string.Empty);
                    if (result.DragDropValid)
                    {
                        result.Information = informationBuilder.ToString();
                        result.Information = result.Information.TrimEnd();
                        result.DropPosition = dragDropInformation.CurrentDropPosition;
                    }

                    return result;
                }
                else if (dragDropInformation.CurrentDropPosition != DragDropPosition.After
                        && dragDropInformation.CurrentDropPosition != DragDropPosition.Before)
                {
                    // Any position other than IntoFolder, Before or After, such as None from a
                    // pointer outside every band, is refused with the drop-error text.
                    status.DragDropValid = false;
                    status.DropPosition = DragDropPosition.None;
                    status.Effects = DragDropEffects.None;
                    status.Information = string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.DropError);
                }
                else if (dragSourceFolder != null &&
                    (dragSourceFolder.Parent == this.Parent) &&
                    draggingItems.Items.Count == 1 &&
                    dragSourceFolder != this)
                {
                    // Before or After from a single sibling folder becomes a Move, with a tooltip
                    // formatted from the source name, the position and this folder's name.
                    status.DragDropValid = true;
                    status.DropPosition = dragDropInformation.CurrentDropPosition;
                    status.Effects = DragDropEffects.Move;
                    status.Information = string.Format(
                        formatProvider,
                        ApplicationTextResources.ReorderToolTip,
                        dragSourceFolder.identifier,
                        dragDropInformation.CurrentDropPosition,
                        this.identifier);
                    status.DropPosition = dragDropInformation.CurrentDropPosition;
                    status.ShowInformation = true;
                }
                else
                {
                    // Before or After for anything other than a single sibling folder is refused.
                    status.DragDropValid = false;
                    status.DropPosition = DragDropPosition.None;
                    status.Effects = DragDropEffects.None;
                    status.Information = string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.DropError);
                }
            }

            // Reached for the Before, After and error cases, and also with a bare DragStatus when
            // no dragged-items context exists.
            return status;
        }

        /// <summary>
        /// if the drag source is not null and belongs to the same parent 
        /// then set the dropped positions to before or after the folder 
        /// so that the adornment of insert can be done 
        /// or else set the dropped position as into folder
        /// </summary>
        /// <param name="feedback">feedback infomation</param>
        /// <param name="dragDropInformation">drag drop information</param>
        private static void GetDragOverInformationForReorder(FeedbackEventArgs feedback, DragDropInformation dragDropInformation)
        {
            // The drop position follows the pointer's Y offset inside the item. (0,5] gives Before,
            // (5,15] gives IntoFolder, (15,21] gives After, and anything else, including 0 or
            // less, gives None. For example Y=3 gives Before and Y=18 gives After.
            if (feedback.RelativePointToOriginalSource.Y <= 5 &&
                 feedback.RelativePointToOriginalSource.Y > 0)
            {
                dragDropInformation.CurrentDropPosition = DragDropPosition.Before;
            }
            else if (feedback.RelativePointToOriginalSource.Y > 5 &&
                        feedback.RelativePointToOriginalSource.Y <= 15)
            {
                dragDropInformation.CurrentDropPosition = DragDropPosition.IntoFolder;
            }
            else if (feedback.RelativePointToOriginalSource.Y > 15 &&
                        feedback.RelativePointToOriginalSource.Y <= 21)
            {
                dragDropInformation.CurrentDropPosition = DragDropPosition.After;
            }
            else
            {
                dragDropInformation.CurrentDropPosition = DragDropPosition.None;
            }
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Every help request maps to one fixed help key for the application tree view, with
            // false and an empty string as the other HelpContext arguments.
            return new HelpContext("AE.ApplicationTreeView", false, String.Empty);
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Only requests without a specific HelpItem are handled here.
            return item.HelpItem == null;
        }

        #region Open Frame after dragdrop
        /// <summary>
        /// Open the frame after drag and drop
        /// </summary>
        /// <param name="sender">Drag Drop Information</param>
        /// <param name="workAreaIndex">index of the workarea in which the frame is to be opened.</param>
        /// <param name="groupIndex">group where the workarea is present.</param>
        public void OpenFrame(DragDropInformation sender, int workAreaIndex = -1, int groupIndex = -1)
        {
            // There are three routes: a drop onto a work area shows properties there; explicit
            // indexes go to a newly created work area; otherwise a drop onto a workspace uses its
            // first work area only when it has no frames, and a drop onto a frame places
            // properties just after that frame.
            var folderViewModel = (this.ViewModel as FolderViewModel);
            var workArea = sender.DropHandler as IWorkArea;
            var workSpace = sender.DropHandler as IWorkspace;
            // The properties view is marked as opened by dragging rather than by the context menu.
            folderViewModel.IsOpenedByRightClick = false;
            if (workArea != null)
            {
                // A new work area and index are set only when no properties frame is open yet,
                // e.g. a work area holding 3 frames gives the new frame index 3; an already open
                // frame keeps its place.
                if (OpenedFrameId == Guid.Empty)
                {
                    folderViewModel.FrameIndex = workArea.Frames.Count;
                    folderViewModel.WorkArea = workArea;
                }

                folderViewModel.ShowProperties();
            }
            else if (workAreaIndex != -1 && groupIndex != -1)
            {
                /* if workareaindex and groupindex is valid then the workspace is empty 
                 * open the properties in the workarea and fill it 
                 * else if the properties frame is opened and you are drag dropping properties frame of other instance
                 * create a new workarea into the wonce and then 
                 * open the frame in thae workarea
                 */
                OpenFrameWhenFolderPropertiesAreShown(workAreaIndex, groupIndex, folderViewModel);
            }
            else
            {
                //If properties frame is open then make sure that the workarea is not modified
                // get the workarea from the workspace else take first from workspace.
                if ((sender.DropTarget is IWorkspace) && (workSpace != null))
                {
                    //  if the workspace is adocking window then open a properties frame only if there are no other workareas
                    if ((workSpace.FirstOrDefaultWorkArea != null) && (workSpace.FirstOrDefaultWorkArea.Frames.Count == 0))
                    {
                        folderViewModel.WorkArea = workSpace.FirstOrDefaultWorkArea;
                        folderViewModel.ShowProperties();
                    }
                }
                else                // if properties frame is already present then fill the other properties into the workarea
                {
                    // Sets the work area and frame index from the frame that was dropped on before
                    // showing the properties.
                    GetWorkArea(sender, workSpace, folderViewModel);
                    folderViewModel.ShowProperties();
                }
            }
        }
        #endregion

        /// <summary>
        /// Open a property frame when the folder is already once dropped and then the properties are shown and dropped in to the
        /// </summary>
        /// <param name="workAreaIndex">work area index</param>
        /// <param name="groupIndex">group index</param>
        /// <param name="folderViewModel">temporary faviewmodel to fill the data of the another folder</param>
        private void OpenFrameWhenFolderPropertiesAreShown(int workAreaIndex, int groupIndex, FolderViewModel folderViewModel)
        {
            // The frame id is read before the work area changes, because OpenedFrameId is worked
            // out again on each read.
            var frameId = OpenedFrameId;

            // create new work area
            IWorkArea attachedWorkArea = (folderViewModel.Frame.Content as FrameViewModel)
                ?.InnerWorkspace
                .CreateNewWorkArea(workAreaIndex, groupIndex) as IWorkArea;

            // if frame already exist then detach it and again attach it at that position
            if (frameId != Guid.Empty)
            {
                // For a frame that is already open, the old work area is kept so the frame can be
                // found there by id, attached to the new work area and activated.
                IWorkArea oldWorkArea = folderViewModel.WorkArea;
                folderViewModel.WorkArea = attachedWorkArea;

                if (folderViewModel.WorkArea != null)
                {
                    // find frame and attach
                    folderViewModel.WorkArea.AttachFrame(oldWorkArea.Frames.FirstOrDefault(x => x.FrameId.Equals(frameId)));
                    var viewFrame = folderViewModel.WorkArea.Frames.FirstOrDefault(x => x.FrameId.Equals(frameId));
                    viewFrame?.Activate();
                }
            }
            else // else just attach the new frame and fill the properties
            {
                // With no frame open yet, the properties open in the newly created work area.
                folderViewModel.WorkArea = attachedWorkArea;
                folderViewModel.ShowProperties();
            }
        }

        /// <summary>
        /// Searches every group and work area for the frame that is the drop target, then sets that
        /// work area and an index one past the frame, e.g. a frame at index 2 puts the properties
        /// at 3; if no frame matches, nothing is changed.
        /// </summary>
        private static void GetWorkArea(DragDropInformation sender, IWorkspace workSpace, FolderViewModel folderViewModel)
        {
            // get that frame and the workarea just before that frame
            foreach (IWorkAreaGroup workAreaGroup in workSpace.WorkAreaGroups)
            {
                foreach (IWorkArea workarea in workAreaGroup.WorkAreas)
                {
                    foreach (IViewFrame frame in workarea.Frames)
                    {
                        if (frame == sender.DropTarget)
                        {
                            folderViewModel.WorkArea = workarea;
                            var frameIndex =
                                (sender.DropTarget as IViewFrame).Index;
                            frameIndex++;
                            folderViewModel.FrameIndex = frameIndex;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks weather the frame has errors so its cannot be openedby dragdropato workspace
        /// </summary>
        /// <param name="dragDropInformation"> object of dragdrop information.</param>
        /// <param name="workSpace"> object of workspace.</param>
        /// <returns> status of its frame to open to workspace.</returns> 
        public DragStatus CanOpenFrame(DragDropInformation dragDropInformation, IWorkspace workSpace)
        {
            // Only a workspace in the "ApplicationWorkArea" sharing group can accept the drop; any
            // other gets the status as constructed here, with no fields set.
            DragStatus status = new DragStatus();
            if (workSpace.ContentSharingGroup == "ApplicationWorkArea")
            {
                ApplicationTreeViewBrowser browser = dragDropInformation.DragHandler as ApplicationTreeViewBrowser;
                // Dragging more than one selected item from the application tree is refused, with
                // the information shown.
                if ((browser != null) && (browser.SelectedItems.Count > 1))
                {
                    status.ShowInformation = true;
                    status.DragDropValid = false;
                }
                else
                {
                    status.DragDropValid = true;
                    // DragDropValid was just set to true, so Effects here is Move.
                    status.Effects = status.DragDropValid ? DragDropEffects.Move : DragDropEffects.None;
                    status.ShowInformation = true;
                }
            }

            return status;
        }

        /// <summary>
        /// Gets the identifier of drag item if any.
        /// </summary>
        /// <returns>The identifier.</returns>
        public string DragItemIdentifier { get { return this.Identifier; } }

        /// <summary>
        /// Worked out on each read: it builds the folder-properties frame parameters, keyed by the
        /// folder's key as an invariant string, and asks FramesManager for a frame with that
        /// signature; Guid.Empty is returned when no frame is found.
        /// </summary>
        public Guid OpenedFrameId
        {
            get
            {
                FolderViewModel folderViewModel = (this.ViewModel as FolderViewModel);
                var folder = (Folder)folderViewModel.Model;
                string guidString = folder.Key.ToString(CultureInfo.InvariantCulture);
                // The parameter view-model collection and the content factory are only used if
                // FramesManager needs to create the frame, but they are built on every read.
                ObservableTransformedCollection<FolderParameterViewModel> parameters = folder.Parameters.AsViewModelCollection<FolderParameter, FolderParameterViewModel>(folderViewModel);
                IViewFrame frame = FramesManager.GetFrame(
                    new FrameCreationParameters(
                        folderViewModel.Frame.System,
                        folderViewModel.Frame.Domain,
                        "FolderProperties",
                        typeof(FolderPropertiesFrameContent),
                        guidString,
                        () =>
                            new FolderPropertiesFrameContent(
                                   folderViewModel,
                                   parameters)).Signature);

                Guid frameId = Guid.Empty;
                if (frame != null)
                {
                    frameId = frame.FrameId;
                }

                return frameId;
            }
        }

        #region IValidityStatus implementation

        private bool hasValidationError;

        [RaisePropertyChanged]
        public bool HasValidationError
        {
            get
            {
                return hasValidationError;
            }

            set
            {
                // The setter notifies only on a real change, so the frequent recomputing in
                // UpdateValidityStatus raises no extra events.
                if (hasValidationError != value)
                {
                    hasValidationError = value;
                    RaiseViewModelPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Recomputes the error flag and then calls the parent's UpdateValidityStatus, so one child
        /// change walks up to the root.
        /// </summary>
        public void UpdateValidityStatus()
        {
            // The first pass looks only at loaded children that report their own validity.
            HasValidationError = AllChildren.OfType<IValidityStatus>().Any(x => x.HasValidationError);

            // While children are not loaded and nothing is flagged, the model's non-null instances
            // are checked directly; the first instance whose data, interface-rule or
            // interface-element-rule check fails sets the flag and ends the loop, e.g. a valid
            // first instance and an invalid second stop at the second.
            if (!HasValidationError && !this.ChildrenLoaded)
            {
                Folder folder = this.Model as Folder;
                if ((folder != null) && (folder.Instances != null))
                {
                    foreach (var instance in
                        folder.Instances.Where(instance => instance != null))
                    {
                        HasValidationError = !(instance.IsDataValid && instance.IsInterfaceRuleValid &&
                                               instance.IsInterfaceElementRuleValid);
                        if (HasValidationError)
                        {
                            break;
                        }
                    }
                }
            }

            (this.Parent as IValidityStatus)?.UpdateValidityStatus();
        }
        #endregion IValidityStatus implementation

        public string GetSystemName(long systemKey)
        {
            string name = string.Empty;
            return name;
        }

        #region ReplaceItem

        /// <summary>
        /// Custom Template handler update replace template.
        /// </summary>
        /// <param name="updateTemplateCommand">Update Template Command</param>
        /// <param name="itemsToReplace">Selected view models as an IList.</param>
        public void ReplaceTemplate(UserCommand updateTemplateCommand, IList<IViewModel> itemsToReplace)
        {
            // The title uses the identifier of the first item when it is a LazyFolderViewModel,
            // otherwise this folder's identifier.
            var item = itemsToReplace.FirstOrDefault() as LazyFolderViewModel;
            var identifier = (item != null) ? item.Identifier : this.Identifier;

            string replaceTransactionRangeTitle = string.Format(
                CultureInfo.CurrentCulture,
                ApplicationTextResources.ReplaceTemplateTitle,
                identifier);

            // The replace runs through the helper with the handler taken from the frame, which may
            // be null when the first constructor was used.
            UpdateReplaceTemplateHelper.ReplaceTemplateForSelectedInstances(
                itemsToReplace, updateTemplateCommand, this.UpdateTemplateHandler, replaceTransactionRangeTitle);
        }
        #endregion

        #region Rename
        /// <summary>
        /// Gets or sets the IsEditing.
        /// </summary>
        public bool IsEditing
        {
            get
            {
                return this.isEditing;
            }

            set
            {
                // Only real transitions act: entering edit mode clears an earlier cancel and
                // acquires the lock for the rename, leaving releases it; setting the same value
                // again takes no lock a second time.
                if (this.isEditing != value)
                {
                    this.isEditing = value;
                    if (isEditing)
                    {
                        isRenameCancelled = false;
                        this.AcquireLockForRename();
                    }
                    else
                    {
                        this.ReleaseLockForRename();
                    }

                    this.RaiseViewModelPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the CancelEditing.
        /// </summary>
        public bool CancelEditing
        {
            get
            {
                return this.cancelEditing;
            }

            set
            {
                // Change is raised on every assignment, even of an unchanged value, so the view
                // receives each cancel request.
                this.cancelEditing = value;
                this.RaiseViewModelPropertyChanged();
            }
        }

        #endregion

        #region Drag Over

        /// <summary>
        /// sets the value of drop target item on to drag source item depending upon drag drop position.
        /// also checks if the drag source items has an instance, 
        /// handles drag-drop operation for changing parent of any instance.
        /// </summary>
        /// <param name="dragDropInformation">drag drop information is used to find the drag source and targets</param>
        public void OnDrop(DragDropInformation dragDropInformation)
        {
            // The drop ends any pending auto-expand.
            AutoExpandTimer.StopTimer();

            // Marks a drop command as active on the editor tree unless an instance is being
            // dragged.
            if (this.EditorFrame != null && !(dragDropInformation.DragSource is LazyApplicationInstanceViewModel))
            {
                this.EditorFrame.TreeViewBrowserViewModel.IsDropCommandActivated = true;
            }

            // The target's item view model is taken from the DropTarget seen as an
            // ILazyItemViewModel.
            IExplorerTreeItemViewModel dropTargetExplorerTreeItemItemViewModel =
                ((ILazyItemViewModel)dragDropInformation.DropTarget).ViewModel as IExplorerTreeItemViewModel;

            // A drop into the folder, or any drop coming from the application template browser,
            // sets values with the target view model as both source and target, expands the
            // folder, and skips the reorder below.
            if (dragDropInformation.CurrentDropPosition == DragDropPosition.IntoFolder || dragDropInformation.DragHandler is ApplicationTemplateBrowser)
            {
                DragDropUtility.SetValueOnDrop(dropTargetExplorerTreeItemItemViewModel, dropTargetExplorerTreeItemItemViewModel, dragDropInformation.Data, this);
                this.IsExpanded = true;
                return;
            }

            DraggedItemsContext context = dragDropInformation.Data.GetData(typeof(DraggedItemsContext)) as DraggedItemsContext;
            if (null != context)
            {
                // A Before or After drop passes the dragged items, this folder's model, true only
                // for After, and this identifier to the reorder helper.
                DragDropUtility.SetValueOnDrop(
                context.Items,
                (ApplicationFolder)this.Model,
                (dragDropInformation.CurrentDropPosition == DragDropPosition.After),
                this.identifier);
                // Clears IsCanvas so that FilteredChildrenCollectionChanged can act on later
                // changes.
                this.IsCanvas = false;
            }
        }
        #endregion

        /// <summary>
        /// Overrides OnModelPropertyChanged of InstanceBrowserItemViewModel which raise property changed update for identifier 
        /// when the eventArgs.PropertyName is "Identifier"
        /// </summary>
        /// <param name="sender">.The source of the event</param>
        /// <param name="e">.The event data.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An Identifier change from the model sets the one-shot flag first, so the Identifier
            // assignment only stores the new value and does not send another rename.
            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => folder.Identifier))
            {
                propertyChangedFromCanvas = true;
                this.Identifier = folder.Identifier;
                // The display name field is set directly, bypassing the DisplayName setter and its
                // rename path.
                displayName = folder.Identifier;
                // Every instance below this folder, at any depth, raises FullPath again.
                RefreshChildProperties(this);
                //Get the opened properties frame and change the tab title
                IViewFrame viewframe = ((FrameViewModel)Frame.Content).InnerWorkspace.AllFrames.FirstOrDefault(x => x.FrameId.Equals(OpenedFrameId));
                // If a properties frame for this folder is open, its tab title is set to the new
                // identifier.
                if (viewframe != null)
                {
                    viewframe.ViewTitle = ((Folder)this.ViewModel.Model).Identifier;
                }
            }

            // An alias change rebuilds the bracketed alias text, or empties it when there is no
            // alias.
            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => folder.Alias))
            {
                if (!string.IsNullOrEmpty(folder.Alias))
                {
                    AliasIdentifier = string.Format(CultureInfo.InvariantCulture, "({0})", folder.Alias);
                }
                else
                {
                    AliasIdentifier = string.Empty;
                }
            }

            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => folder.Description))
            {
                // An empty-string description is written back to the model as null.
                if (string.IsNullOrEmpty(folder.Description))
                {
                    this.folder.SetValue("Description", null);
                }
            }

            // Raised for every model property change, whichever property it is.
            RaiseViewModelPropertyChanged(() => IsFolderLocked);
            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// To process change folder name
        /// </summary>
        /// <param name="oldValue">Old value of the folder have been updated.</param>
        /// <param name="newValue">New value of the folder</param>
        protected virtual void ProcessChangeName(string oldValue, string newValue)
        {
            // Names that are equal after trimming, e.g. "Pump" and "Pump ", send no command; only
            // an Identifier refresh is raised.
            if (oldValue.Trim().Equals(newValue.Trim()))
            {
                RaiseViewModelPropertyChanged(() => Identifier);
                return;
            }

            // Busy stays set until the completion callback below.
            this.IsBusy = true;

            // Sends the property update from the client environment, with both the new and the old
            // value.
            var resultData =
                 this.UpdateProperty(this.IdentifierKey, CommandInvokingEnvironments.Client, newValue, oldValue);

            // On a fault the message is shown in a blocking box titled with the old name and the
            // rename action, then the identifier and displayName fields are restored to the old
            // name without going through the setters, and editing is cancelled.
            resultData.HandleFaults((Result res) =>
            {
                NameChangeErrorIdentifier = res.Fault.Message;
                RaiseViewModelPropertyChanged(() => NameChangeErrorIdentifier);
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                           this,
                           NameChangeErrorIdentifier,
                           string.Format(
                                CultureInfo.InvariantCulture,
                                "{0}: {1}",
                                oldValue,
                                TextResources.ActionRename),
                           ((this.ViewModel as InteractiveViewModelBase))
                                    .IconResourceKey,
                           MessageBoxButton.OK,
                           MessageBoxImage.Hand,
                           MessageBoxResult.OK);
                identifier = oldValue;
                displayName = oldValue;
                CancelEditing = true;
            });
            // Runs when the invocation completes: it clears busy and the error text; a
            // ConcurrentUsageFault cancels editing and refreshes Identifier, while any other
            // outcome sets CancelEditing back to false.
            resultData.OnInvocationCompleted(() =>
            {
                this.IsBusy = false;
                NameChangeErrorIdentifier = null;
                RaiseViewModelPropertyChanged(() => NameChangeErrorIdentifier);
                if (resultData.Result != null && resultData.Result.Fault != null && resultData.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                {
                    this.CancelEditing = true;
                    RaiseViewModelPropertyChanged(() => this.Identifier);
                }
                else
                {
                    this.CancelEditing = false;
                }
            });
        }

        public void ProcessFault(Result result)
        {
        }

        /// <summary>
        /// Walks the tree depth first: each child that is not a parent raises FullPath, as a
        /// LazyInstanceViewModel, then each child that is a parent is visited the same way.
        /// </summary>
        private void RefreshChildProperties(ILazyParentViewModel parent)
        {
            foreach (ILazyItemViewModel instance in parent.AllChildren.Where(item => !(item is ILazyParentViewModel)))
            {
                ((LazyInstanceViewModel)instance).RaiseViewModelPropertyChanged(() => ((LazyInstanceViewModel)instance).FullPath);
            }

            parent.AllChildren.OfType<ILazyParentViewModel>().ForEach(item =>
            {
                RefreshChildProperties(item);
            });
        }

        /// <summary>
        /// Triggers a rename when the new folder is created
        /// </summary>
        /// <param name="childViewModel">New child Instance item view model.</param>
        private void RenameNewFolder(ILazyItemViewModel childViewModel)
        {
            // Acts only when the create-folder command flagged the tree, and clears that flag
            // first so later child additions are not renamed.
            if (this.EditorFrame.TreeViewBrowserViewModel.IsCreateFolderCommandActivated)
            {
                this.EditorFrame.TreeViewBrowserViewModel.IsCreateFolderCommandActivated = false;
                LazyApplicationFolderViewModel lazyApplicationFolderViewModel = childViewModel as LazyApplicationFolderViewModel;
                if (lazyApplicationFolderViewModel != null)
                {
                    // The new child folder starts its rename and is brought into view in the
                    // editor tree.
                    lazyApplicationFolderViewModel.RenameItem();
                    this.EditorFrame.TreeViewBrowserViewModel.BringToView = lazyApplicationFolderViewModel;
                    // The folder is expanded on the UI thread through Invoke, which waits for it
                    // to finish.
                    System.Windows.Application.Current.Dispatcher.Invoke((Func<bool>)
                        (() => this.IsExpanded = true));
                }
            }
        }

        /// <summary>
        /// function to rename instance
        /// </summary>
        public void RenameNewInstance()
        {
            // The snapshot is taken before subscribing, so FilteredChildrenCollectionChanged can
            // tell the newly added child from the existing ones.
            IsExpanded = true;
            existingInstanceViewModels = FilteredChildren.ToList();
            FilteredChildren.CollectionChanged += FilteredChildrenCollectionChanged;
        }

        /// <summary>
        /// Show Properties of selected Application
        /// </summary>
        public void ShowProperties()
        {
            // Passes the folder behind this item's view model to the explorer context, which opens
            // it for editing.
            Folder viewModelFolder = this.ViewModel.Model as Folder;
            ((ApplicationExplorerContext)((IContextProvider)Frame).ContextInfo).EditExplorerItem(viewModelFolder);
        }
    }
}
