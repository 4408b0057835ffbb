/*
 * View model for one application instance row in the explorer's lazy tree browser, exposing
 * display state (alias, validity, progress, assignment) and handling in-place rename, drag and
 * drop, opening the instance editor and template replacement. Rename runs in a fixed order: Rename
 * or DragDropRename queue IsEditing = true, which takes an exclusive write lock on the instance.
 * The Expression setter then sends the trimmed new name through UpdateProperty as a rename-commit
 * command, and setting IsEditing back to false releases the lock. Changes raised by the model flow
 * into OnModelPropertyChanged, which recomputes the alias and expression and raises the derived
 * display properties. Validity is recomputed locally and passed up to the parent item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;
using JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using IIdentifiable = JaldeMex.ProcessExpert.Core.ObjectContracts.IIdentifiable;
using UpdateReplaceTemplateHelper = JaldeMex.ProcessExpert.InstantiationWorkArea.Helper.UpdateReplaceTemplateHelper;


namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser
{
    /// <summary>
    /// The wrapped model is cached in the instance field by the constructor, and most getters read
    /// that field directly.
    /// </summary>
    public class LazyApplicationInstanceViewModel : LazyInstanceViewModel, IDropHandler, IDropTarget, IRenamable, IReplaceTemplateHandler, IDragDropToOpenFrame, IValidityStatus
    {
        private bool isEditing;

        /// <summary>
        /// Set by CancelRename and cleared by the Expression setter, which then ends the edit
        /// session instead of leaving the text box open.
        /// </summary>
        private bool isRenameCancelled;

        /// <summary>
        /// The model cast to ApplicationInstance, assigned once in the constructor before any
        /// alias, expression or validity work that reads it.
        /// </summary>
        private ApplicationInstance instance;

        /// <summary>
        /// Only stored and announced here; nothing in this class reads it.
        /// </summary>
        private bool cancelEditing;

        /// <summary>
        /// Editable part of the name: the identifier with the hierarchical alias prefix removed, or
        /// the whole identifier when there is no alias.
        /// </summary>
        private string expression;

        private bool hasValidationError;

        #region Internal Properties

        internal FrameViewModel EditorFrame
        {
            get
            {
                // Assumes the frame's context info is an ApplicationExplorerContext; with any
                // other context the as-cast gives null and reading Editor throws.
                IContextProvider contextProvider = this.Frame;
                return (contextProvider.ContextInfo as ApplicationExplorerContext).Editor;
            }
        }

        #endregion

        public string AliasToolTip
        {
            get
            {
                // A tooltip is produced only when the parent is a LazyFolderViewModel, formatted
                // with that folder's identifier; under any other parent the result is null.
                var laziness = this.Parent as LazyFolderViewModel;
                string aliasToolTip = null;
                if (laziness != null)
                {
                    aliasToolTip = string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.AliasToolTip, laziness.Identifier);
                }

                return aliasToolTip;
            }
        }

        public bool RenameOnCreation { get; set; }

        public bool RenameOnF2 { get; set; }

        public bool IsInstanceLocked
        {
            get
            {
                return this.instance.ShowLock;
            }
        }

        public string Alias { get; set; }

        public bool AliasVisibility
        {
            get
            {
                // True for any non-empty alias; SetExpression resets Alias to empty when the
                // instance is not hierarchical, which hides it.
                return !string.IsNullOrEmpty(this.Alias);
            }
        }

        public string DataValid
        {
            get
            {
                // Defaults to the invalid label, so a missing instance also shows as invalid.
                var resource = TextResources.InvalidLabel;
                if (this.instance != null && this.instance.IsDataValid)
                {
                    resource = TextResources.ValidLabel;
                }

                return resource;
            }
        }

        public string ValidityText
        {
            get
            {
                // Starts with the link tooltip and switches to the data tooltip only when the
                // instance exists and its data is invalid, so data errors take priority in the
                // text.
                var resource = TextResources.LinkInvalidTooltip;
                if (this.instance != null && !this.instance.IsDataValid)
                {
                    resource = TextResources.DataInvalidTooltip;
                }

                return resource;
            }
        }

        public bool InstanceErrorStatus
        {
            get
            {
                // True when any one of the three checks (data, interface rule, interface element
                // rule) fails.
                return !this.instance.IsDataValid || !this.instance.IsInterfaceRuleValid || !this.instance.IsInterfaceElementRuleValid;
            }
        }

        public bool IsProgressStateVisible
        {
            get
            {
                // Hidden when the state is null or empty and when it equals the AllAssigned name;
                // every other state name shows the indicator.
                if (!String.IsNullOrEmpty(ProgressState))
                {
                    return ProgressState != InstanceProgressState.AllAssigned.ToString();
                }

                return false;
            }
        }

        public string ProgressState
        {
            get
            {
                return this.instance.ProgressState;
            }
        }

        public string ProgressStateToolTip
        {
            get
            {
                string progressState;

                // A locked instance shows the lock text regardless of its progress state; after
                // that, each known state picks its invalid or valid text from InstanceErrorStatus.
                if (this.IsInstanceLocked)
                {
                    progressState = TextResources.InstanceLock;
                }
                else if (this.instance.ProgressState == InstanceProgressState.Created.ToString())
                {
                    progressState = this.InstanceErrorStatus ? TextResources.InvalidInstanceWithCreatedState : TextResources.ValidInstanceWithCreatedState;
                }
                else if (this.instance.ProgressState == InstanceProgressState.Edited.ToString())
                {
                    progressState = this.InstanceErrorStatus ? TextResources.InvalidInstanceWithEditedState : TextResources.ValidInstanceWithEditedState;
                }
                else if (this.instance.ProgressState == InstanceProgressState.AssignedToOneParticipant.ToString())
                {
                    if (this.InstanceErrorStatus)
                    {
                        progressState = TextResources.InvalidInstanceWithAssignedToOneParticipantState;
                    }
                    else
                    {
                        // The valid single-participant text has a separate variant when the
                        // installed product is the Lite edition.
                        progressState = BrandingResourceMapper.IsInstalledProductLite
                            ? TextResources.ValidInstanceWithAssignedToOneParticipantStateInLite
                            : TextResources.ValidInstanceWithAssignedToOneParticipantState;
                    }
                }
                else if (this.instance.ProgressState == InstanceProgressState.AssignedToBothParticipant.ToString())
                {
                    progressState = this.InstanceErrorStatus ? TextResources.InvalidInstanceWithAssignedToBothParticipantState : TextResources.ValidInstanceWithAssignedToBothParticipantState;
                }
                else
                {
                    // AllAssigned and any unlisted state fall here: an error text when invalid,
                    // otherwise an empty tooltip.
                    progressState = this.InstanceErrorStatus ? TextResources.InvalidInstanceWithAllAssignedState : string.Empty;
                }

                return progressState;
            }
        }

        public Geometry ProgressIcon
        {
            get
            {
                // The state name is parsed back to its enum member, and that member's numeric
                // value in decimal form is used as the application resource key for the icon
                // geometry. A null or unknown state name makes Enum.Parse throw.
                var progress = (int)Enum.Parse(typeof(InstanceProgressState), this.ProgressState);
                return System.Windows.Application.Current.TryFindResource(progress.ToString()) as Geometry;
            }
        }

        public string LinkValid
        {
            get
            {
                string valid;

                // Valid only when the instance exists and both interface rule checks pass.
                if (this.instance != null && instance.IsInterfaceRuleValid && instance.IsInterfaceElementRuleValid)
                {
                    valid = TextResources.ValidLabel;
                }
                else
                {
                    // Besides returning the invalid label, this raises InstanceErrorStatus here
                    // and FolderErrorStatus on the parent, so reading the property refreshes the
                    // error marks; the cast requires the parent to be a
                    // LazyApplicationFolderViewModel.
                    RaiseViewModelPropertyChanged(() => InstanceErrorStatus);
                    ((LazyApplicationFolderViewModel)Parent).RaiseViewModelPropertyChanged(() => ((LazyApplicationFolderViewModel)this.Parent).FolderErrorStatus);
                    valid = TextResources.InvalidLabel;
                }

                return valid;
            }
        }

        public string AssignedState
        {
            get
            {
                string assignedState = TextResources.SWUnAssigned;
                ApplicationInstance instance = this.instance;
                // Any usage count above zero counts as assigned; a missing instance or zero usage
                // shows unassigned.
                if (instance != null && instance.UsageCount.Value > 0L)
                {
                    assignedState = TextResources.SWAssigned;
                }

                return assignedState;
            }
        }

        /// <summary>
        /// Builds the path by recursion up the folder chain, and an item whose parent is null
        /// yields ".". For example, item C in folder B, where B sits in top-level folder A: C gives
        /// GetFull(B) + "\C", B gives GetFull(A) + "\B", A gives ".", so the result is ".\B\C" (the
        /// top-level folder name is not included).
        /// </summary>
        public static string GetFullPathSeparatedByBackslash(BaseEntity item)
        {
            Folder parent = FullPathCalculator.GetParent(item);
            string fullPath;

            if (parent == null)
            {
                fullPath = ".";
            }
            else
            {
                fullPath = string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", GetFullPathSeparatedByBackslash(parent), @"\",
                    item.Identifier);
            }

            return fullPath;
        }

        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            DragStatus dragStatus = null;
            bool isDropHandled = false;
            // A browser in grid mode refuses every drop, with no move or copy effect.
            var isGridMode = this.EditorFrame.IsBrowserInGridMode();
            if(isGridMode)
            {
                dragStatus = new DragStatus
                {
                    DragDropValid = false,
                    DropPosition = DragDropPosition.None,
                    Effects = DragDropEffects.None,
                    ShowInformation = true
                };
                isDropHandled = true;
            }
            else if(dragDropInformation.DragSource is LazyApplicationInstanceViewModel || dragDropInformation.DragSource is LazyApplicationFolderViewModel)
            {
                // When the source is another instance or folder item, its own editor's tree
                // browser must be loaded. If it is not, the drop is refused and the disabled
                // tooltip is shown.
                bool treeViewBrowserLoaded = dragDropInformation.DragSource is LazyApplicationInstanceViewModel ? ((LazyApplicationInstanceViewModel)dragDropInformation.DragSource).EditorFrame.TreeViewBrowserViewModel.Loaded : ((LazyApplicationFolderViewModel)dragDropInformation.DragSource).EditorFrame.TreeViewBrowserViewModel.Loaded;

                var dragStatusValue = new DragStatus
                {
                    DragDropValid = false,
                    Effects = DragDropEffects.None,
                    ShowInformation = true,
                    ShowInformationAsTooltip = true,
                    Information = string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.DragDisableTooltip)
                };

                if (!treeViewBrowserLoaded)
                {
                    isDropHandled = true;
                    dragStatus = dragStatusValue;
                }
            }

            // Any case not decided above, including a loaded tree browser, is left to
            // DragDropUtility.
            if(!isDropHandled)
            {
                dragStatus = DragDropUtility.GetDragStatus(dragDropInformation, string.Empty);
            }

            return dragStatus;
        }

        public IUpdateReplaceTemplateHandler UpdateTemplateHandler { get; private set; }

        public bool ShowWarningMessage { get; private set; }

        /// <summary>
        /// Concatenates the Alias of every folder in the instance's hierarchy in the order the
        /// hierarchy lists them; a non-hierarchical instance gets an empty alias. For example,
        /// folders with aliases "A1" and "B2" give "A1B2".
        /// </summary>
        private string GetAlias()
        {
            string alias = string.Empty;
            var folderHierarchy = this.instance.FolderHierarchy;
            if (this.instance.IsHierarchical)
            {
                foreach (Folder folder in folderHierarchy)
                {
                    alias += folder.Alias;
                }
            }

            return alias;
        }

        public void CancelRename(string propertyName)
        {
            // Only the "Expression" property is handled; other names are ignored.
            if (propertyName == "Expression")
            {
                IIdentifiable instance = this.Model as IIdentifiable;

                if (instance != null)
                {
                    this.isRenameCancelled = true;
                    // Puts back the current name without its alias prefix, for example Alias "AB"
                    // and Identifier "ABPump" give "Pump". The flag set just before makes the
                    // Expression setter end the edit session.
                    this.Expression = string.IsNullOrWhiteSpace(this.Alias) ? instance.Identifier : instance.Identifier.Remove(0, this.Alias.Length);
                    this.RemoveValidationErrors(propertyName);
                }
            }
        }

        public virtual void Rename()
        {
            // An instance with no usages is renamed right away; a used instance needs the user to
            // confirm the warning first. RenameOnF2 = true later lets a successful commit notify
            // the project manager extension.
            if (this.instance.UsageCount.Value <= 0L || this.CanRenameInstanceWithWarningMessage())
            {
                this.RenameOnF2 = true;
                this.ChangeIdentifier();
            }
        }

        private bool AcquireLockForRename()
        {
            // Requests an exclusive write lock on this instance for the rename purpose; the lock
            // is taken when IsEditing turns true and released when it turns false.
            var lockResult = this.Frame.DomainObjectService.ExecuteCommand(
            new AcquireExclusiveWriteLockOnFrame
            {
                EntitiesInfo = new List<TransientEntityInfo> 
                {
                     new TransientEntityInfo
                        {
                          Entity = this.instance,
                          Identifier = this.instance.Identifier
                        }
                },
                Purpose = TextResources.ActionRename
            });

            bool lockStatus = true;

            // Any fault in the command result counts as failure, and IsEditing then stays false.
            if (lockResult.Result.Fault != null)
            {
                lockStatus = false;
            }

            return lockStatus;
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Suppression is OK here.")]
        public void OpenFrame(DragDropInformation sender, int workAreaIndex = -1, int groupIndex = -1)
        {
            // Assumes the wrapped view model is an InstanceViewModel. The right-click flag starts
            // true and is cleared only in the explicit-index branch and in the empty-work-area
            // branch.
            var viewModel = ViewModel as InstanceViewModel;
            viewModel.IsOpenedByRightClick = true;
            // Dropping onto a work area opens the instance properties there, with no frame or
            // group index.
            if (sender.DropHandler is IWorkArea)
            {
                var targetWorkArea = sender.DropHandler as IWorkArea;
                viewModel.ShowInstanceProperties(int.MaxValue, null, targetWorkArea, -1 ,-1);
            }
            else if (workAreaIndex != -1 && groupIndex != -1)
            {
                viewModel.IsOpenedByRightClick = false;
                viewModel.ShowInstanceProperties(int.MaxValue, null, null, workAreaIndex, groupIndex);
            }
            else
            {
                var workSpace = sender.DropTarget as IWorkspace;
                if (workSpace != null && workSpace.FirstOrDefaultWorkArea != null)
                {
                    // When the drop target is a workspace with a first work area, the editor opens
                    // only if that work area has no frames; otherwise nothing is opened.
                    if (workSpace.FirstOrDefaultWorkArea.Frames.Count == 0)
                    {
                        viewModel.IsOpenedByRightClick = false;
                        viewModel.ShowInstanceProperties(int.MaxValue, null, workSpace.FirstOrDefaultWorkArea, -1, -1);
                    }
                }
                else
                {
                    // Otherwise the drop target is treated as a view frame and its index is used;
                    // a target that is neither workspace nor view frame leaves this variable null.
                    var workAreaViewFrame = sender.DropTarget as IViewFrame;
                    viewModel.ShowInstanceProperties(workAreaViewFrame.Index, workAreaViewFrame, null, -1, -1);
                }
            }
        }

        private IViewFrame GetOpenedFrame(InstanceViewModel instanceViewModel)
        {
            var instanceModel = (ApplicationInstance)instanceViewModel.Model;
            // The frame identifier joins the instance key with the view model's hash code, so
            // distinct InstanceViewModel objects for the same key map to different editor frames.
            string frameIdentifier = instanceModel.Key.ToString(CultureInfo.InvariantCulture) + instanceViewModel.GetHashCode().ToString();
            return FramesManager.GetFrame(new FrameCreationParameters(this.Frame.System, "Application", "InstanceEditor", typeof(InstanceEditor.FrameViewModel), frameIdentifier, () => new InstanceEditor.FrameViewModel(instanceModel, this.Frame)) { Hidden = true }.Signature);
        }

        public DragStatus CanOpenFrame(DragDropInformation dragDropInformation, IWorkspace workSpace)
        {
            DragStatus dragStatus = new DragStatus();
            // Only workspaces in the "ApplicationWorkArea" sharing group are handled; for any
            // other workspace the default DragStatus is returned unchanged.
            if (workSpace.ContentSharingGroup == "ApplicationWorkArea")
            {
               ApplicationTreeViewBrowser browser = dragDropInformation.DragHandler as ApplicationTreeViewBrowser;
               // Dragging more than one selected tree item into a workspace is refused.
               if (browser != null && browser.SelectedItems.Count > 1)
               {
                   dragStatus.ShowInformation = true;
                   dragStatus.DragDropValid = false;
               }
               else
               {
                   dragStatus.DragDropValid = true;
                   dragStatus.Effects = dragStatus.DragDropValid ? DragDropEffects.Move : DragDropEffects.None;
                   dragStatus.ShowInformation = true;
               }
            }

            return dragStatus;
        }

        public string DragItemIdentifier
        {
            get
            {
                return Identifier;
            }
        }

        public Guid OpenedFrameId
        {
            get
            {
                var instanceViewModel = ViewModel as InstanceViewModel;
                return instanceViewModel.EditorFrameId;
            }
        }

        private void ReleaseLockForRename()
        {
            // Releases the lock taken by AcquireLockForRename; the command result is not checked.
            this.Frame.DomainObjectService.ExecuteCommand(new ReleaseExclusiveWriteLockOnFrame
            {
                Entities = new List<Entity>
                    { 
                      (Entity)this.Model
                    }
            });
        }

        /// <summary>
        /// Renaming is allowed only when the editor has a tree browser and at most one item is
        /// selected; both tuple values are always equal.
        /// </summary>
        public virtual Tuple<bool, bool> CanRename()
        {
            if (this.EditorFrame.TreeViewBrowserViewModel != null)
            {
                if (this.EditorFrame.TreeViewBrowserViewModel.SelectedItems.Count > 1)
                {
                    return new Tuple<bool, bool>(false, false);
                }

                return new Tuple<bool, bool>(true, true);
            }

            return new Tuple<bool, bool>(false, false);
        }

        private bool CanRenameInstanceWithWarningMessage()
        {
            // The message names the instance and appends the save-changes note; the dialog blocks
            // the whole application, shows the template's graphic design, and defaults to No.
            string messageBoxMessage = string.Format(
                CultureInfo.CurrentCulture,
                ApplicationTextResources.RenameConfirmationMessage,
                this.instance.Identifier)
                + "\n\n" + ApplicationTextResources.SaveChangeInfo;

            string messageBoxHeader = string.Format(
                CultureInfo.CurrentCulture, ApplicationTextResources.RenameInstanceHeader, this.instance.Identifier);

            return ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                this.Frame,
                messageBoxMessage,
                messageBoxHeader,
                new GraphicDesignConverter().Convert(new DesignObject(this.Frame, this.Frame.Content.Graphics.GetGraphicDesign(this.instance.Template)), null, null, null),
                MessageBoxButton.YesNo,
                MessageBoxImage.Question,
                MessageBoxResult.No,
                null).Equals(MessageBoxResult.Yes);
        }

        private void ChangeIdentifier()
        {
            // Marks the parent as having a child being renamed before editing starts.
            this.Parent.RenameChildInProgress = true;
            DispatchHelper.DispatcherQueueBackground(() => this.IsEditing = true); // Push to the last of the queue to make TextBox available for rename
        }

        public void DragDropRename()
        {
            // Renames started by drag and drop leave RenameOnF2 false, so a successful commit
            // skips the project manager notification.
            this.RenameOnF2 = false;
            this.ChangeIdentifier();
        }

        public bool CancelEditing
        {
            get
            {
                return this.cancelEditing;
            }

            set
            {
                // Raised every time it is set, even if the value is unchanged.
                this.cancelEditing = value;
                this.RaiseViewModelPropertyChanged("CancelEditing");
            }
        }

        public string Expression
        {
            get
            {
                return this.expression;
            }

            set
            {
                // The trimmed value is stored, compared and sent to UpdateItemIdentifier.
                string newValue = value.Trim();
                // Runs when the text changed or while an edit session is open. An unchanged value
                // during editing still raises Expression and can end a cancelled session.
                if (this.expression != newValue || this.IsEditing)
                {
                    if (this.expression != newValue)
                    {
                        this.expression = newValue;
                        // A changed value is stored first, then committed through UpdateProperty;
                        // the handlers below run on success, on fault and on completion.
                        var invocation = this.UpdateItemIdentifier(newValue);
                        invocation.ProceedWith(result =>
                        {
                            this.RemoveValidationErrors("Expression");
                            this.RaiseViewModelPropertyChanged(() => this.Identifier);
                            ApplicationInstance instance = this.Model as ApplicationInstance;
                            bool isReferenced = instance.UsageCount.Value > 0;
                            List<long> linkedOrReferencedInstances = ApplicationUtilities.GetLinkedAndAssignedInstances(instance);
                            // After an F2 rename of an instance that is used or that has linked or
                            // assigned instances, the first loaded IProjectManagerExtension is
                            // told about the changed key and whether the instance is invalid.
                            if (this.RenameOnF2)
                            {
                                if (isReferenced || linkedOrReferencedInstances.Any())
                                {
                                    Predicate<IMetaExtension> metaExtension = null;
                                    var mpExtension =
                                        ClientContext.Instance.Host.AppExtension.GetExtensions(metaExtension).FirstOrDefault(
                                            ext => ext is IProjectManagerExtension);
                                    (mpExtension as IProjectManagerExtension)
                                        ?.HandleInstanceChanges(new List<long> { instance.Key }, null, this.Frame,
                                            linkedOrReferencedInstances, !instance.IsValid);
                                }
                            }
                        });
                        invocation.HandleFaults(result =>
                        {
                            // A rejected name is shown as a validation error on Expression, and
                            // IsEditing is set back to true so the user can correct it.
                            this.ValidateObject(result, "Expression");
                            this.IsEditing = true;
                        });
                        invocation.OnInvocationCompleted(
                           () =>
                           {
                               // When the server reports concurrent use, errors are cleared and
                               // the displayed text is rebuilt from the model's current
                               // identifier, minus the alias prefix when one is shown.
                               if (invocation.Result != null && invocation.Result.Fault != null && invocation.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                               {
                                   this.RemoveValidationErrors("Expression");
                                   IIdentifiable instance = this.Model as IIdentifiable;
                                   if (instance != null)
                                   {
                                       this.Identifier = instance.Identifier;
                                   }


                                   if (!string.IsNullOrEmpty(this.Alias) && this.AliasVisibility)
                                   {
                                       this.expression = this.Identifier.Remove(0, this.Alias.Length);
                                   }
                                   else
                                   {
                                       this.expression = this.Identifier;
                                   }


                                   this.RaiseViewModelPropertyChanged(() => this.Expression);
                                   this.RaiseViewModelPropertyChanged(() => this.Identifier);
                               }

                               // Ends the edit session, which releases the rename lock, and clears
                               // the busy state.
                               this.IsEditing = false;
                               this.IsBusy = false;
                           });
                    }

                    this.RaiseViewModelPropertyChanged(() => this.Expression);
                    // Set by CancelRename, so a cancelled rename closes the editor here once
                    // Expression has been raised.
                    if (this.isRenameCancelled)
                    {
                        this.isRenameCancelled = false;
                        this.IsEditing = false;
                    }
                }
            }
        }

        /// <summary>
        /// Always read from the model; the setter ignores what is assigned to it.
        /// </summary>
        public override string Identifier
        {
            get
            {
                return this.instance.Identifier;
            }

            set
            {
            }
        }

        public bool IsEditing
        {
            get
            {
                return this.isEditing;
            }

            set
            {
                // Takes the lock on entering edit mode and releases it on leaving. If the lock
                // cannot be taken, the field goes back to false without calling release, and the
                // change notification still fires.
                if (this.isEditing != value)
                {
                    this.isEditing = value;
                    if (this.isEditing)
                    {
                        if (!this.AcquireLockForRename())
                        {
                            this.isEditing = false;
                        }
                    }
                    else
                    {
                        this.ReleaseLockForRename();
                    }

                    this.RaiseViewModelPropertyChanged("IsEditing");
                }
            }
        }

        [RaisePropertyChanged]
        public bool HasValidationError
        {
            get
            {
                return this.hasValidationError;
            }

            set
            {
                // Raised only when the value actually changes.
                if (this.hasValidationError != value)
                {
                    this.hasValidationError = value;
                    this.RaiseViewModelPropertyChanged("HasValidationError");
                }
            }
        }

        public void UpdateValidityStatus()
        {
            // Recomputed from the same three checks as InstanceErrorStatus, then passed on to the
            // parent when it also implements IValidityStatus.
            if (this.instance != null)
            {
                this.HasValidationError = !this.instance.IsDataValid || !this.instance.IsInterfaceRuleValid || !this.instance.IsInterfaceElementRuleValid;
            }

            (this.Parent as IValidityStatus)?.UpdateValidityStatus();
        }

        private void UsageCountPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change in usage count can switch the assigned or unassigned label.
            this.RaiseViewModelPropertyChanged(() => this.AssignedState);
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        protected override CommandInvocation UpdateProperty<T>(
            Expression<Func<T>> propertyExpression,
            CommandInvokingEnvironments commandInvokingEnvironment,
            object newPropertyValue,
            object oldPropertyValue = null)
        {
            // Only a member access such as () => this.Expression is accepted; its member name
            // ("Expression" here) is sent as the updated expression.
            var memberExpression = propertyExpression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException("'propertyExpression' should be a member expression");
            }

            // Runs the application instance rename-commit trigger with parameter "$Name" and the
            // old and new values, marked as an explorer edit and carrying whether the rename came
            // from F2.
            return this.Frame.DomainObjectService.TryExecuteCommandUsingTrigger(
                this.instance,
                 CommandTriggers.ApplicationInstanceRenameCommit,
                new UpdateParameterArgs
                {
                    Expression = memberExpression.Member.Name,
                    Path = string.Empty,
                    ParameterName = "$Name",
                    OldValue = oldPropertyValue,
                    NewValue = newPropertyValue,
                    InstanceEditionFromExplorer = true,
                    InstanceRenameOnF2 = this.RenameOnF2
                },
                commandInvokingEnvironment);
        }

        protected virtual CommandInvocation UpdateItemIdentifier(string value)
        {
            // Sends the trimmed name with no old value, in the frame-content environment.
            return this.UpdateProperty(() => this.Expression, CommandInvokingEnvironments.FrameContent, value);
        }

        private void SetExpression()
        {
            // The alias is stripped by length only, so the identifier is assumed to start with it.
            // For example, Alias "A1B2" and Identifier "A1B2Valve" give "Valve".
            if (!string.IsNullOrEmpty(this.Alias) && this.instance.IsHierarchical)
            {
                this.expression = this.Identifier.Remove(0, this.Alias.Length);
            }
            else
            {
                // Without an alias or without a hierarchy, the alias is cleared (which also hides
                // it) and the full identifier is edited.
                this.Alias = string.Empty;
                this.expression = this.Identifier;
            }
        }
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "OK")]
        public LazyApplicationInstanceViewModel(BrowserLazyItemConstructionInfo lazyItemConstructionInfo)
            : base(lazyItemConstructionInfo)
        {
            // Must be set before GetAlias, SetExpression and UpdateValidityStatus, because each of
            // them reads this field.
            this.instance = (ApplicationInstance)this.Model;
            FrameViewModel editorFrame = this.Frame.Content as FrameViewModel;
            if (editorFrame != null)
            {
                // The template handler is taken from the frame content only when that content is a
                // FrameViewModel; otherwise it stays null.
                this.UpdateTemplateHandler = editorFrame.UpdateTemplateHandler;
            }

            this.Alias = this.GetAlias();
            this.SetExpression();
            this.UpdateValidityStatus();
            // Keeps AssignedState in step with the model's usage count.
            instance.UsageCount.PropertyChanged += this.UsageCountPropertyChanged;
        }

        public void OnDrop(DragDropInformation dragDropInformation)
        {
            // Flags the editor's tree browser that a drop command is running before the values are
            // applied.
            if (this.EditorFrame != null)
            {
                this.EditorFrame.TreeViewBrowserViewModel.IsDropCommandActivated = true;
            }

            // Assumes the drop target is a LazyInstanceViewModel; the parent's view model receives
            // the dragged data as the source tree item.
            var dropOn = (dragDropInformation.DropTarget as LazyInstanceViewModel).ViewModel;
            DragDropUtility.SetValueOnDrop((Parent as ILazyItemViewModel).ViewModel as IExplorerTreeItemViewModel, dropOn, dragDropInformation.Data, Parent as IBusyIndicator, false);
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // On rename the alias is recomputed before SetExpression, since SetExpression strips
            // the alias length from the new identifier.
            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => this.instance.Identifier))
            {
                this.Alias = this.GetAlias();
                this.SetExpression();
                this.RaiseViewModelPropertyChanged(() => this.Identifier);
            }

            // A change in hierarchy can add or drop the alias prefix from the edited text.
            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => this.instance.IsHierarchical))
            {
                this.SetExpression();
            }

            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => this.instance.IsDataValid))
            {
                this.RaiseViewModelPropertyChanged(() => this.DataValid);
                this.UpdateValidityStatus();
            }

            // Both interface rule flags feed LinkValid and the overall validity.
            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => this.instance.IsInterfaceElementRuleValid))
            {
                this.RaiseViewModelPropertyChanged(() => this.LinkValid);
                this.UpdateValidityStatus();
            }

            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => this.instance.IsInterfaceRuleValid))
            {
                this.RaiseViewModelPropertyChanged(() => this.LinkValid);
                this.UpdateValidityStatus();
            }

            // These derived properties are raised for every model change, whatever property
            // changed, before the base class handles the event.
            this.RaiseViewModelPropertyChanged(() => this.ProgressState);
            this.RaiseViewModelPropertyChanged(() => this.ProgressIcon);
            this.RaiseViewModelPropertyChanged(() => this.IsInstanceLocked);
            this.RaiseViewModelPropertyChanged(() => this.ProgressStateToolTip);
            this.RaiseViewModelPropertyChanged(() => this.InstanceErrorStatus);
            this.RaiseViewModelPropertyChanged(() => this.IsProgressStateVisible);
            base.OnModelPropertyChanged(sender, e);
        }

        public void ReplaceTemplate(UserCommand updateTemplateCommand, IList<IViewModel> itemsToReplace)
        {
            // The dialog title names this item, while the replacement covers all of
            // itemsToReplace, using the template handler taken from the frame content.
            string messageBoxHeader = string.Format(
                CultureInfo.CurrentCulture,
                ApplicationTextResources.ReplaceTemplateTitle,
                this.Identifier);

            UpdateReplaceTemplateHelper.ReplaceTemplateForSelectedInstances(itemsToReplace, updateTemplateCommand, this.UpdateTemplateHandler, messageBoxHeader);
        }
    }
}
