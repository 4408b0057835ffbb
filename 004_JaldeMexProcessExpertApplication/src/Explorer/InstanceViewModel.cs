using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Application.Commands;
using JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Browser;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Interfaces;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces;
using JaldeMex.ProcessExpert.InstantiationWorkArea.Helper;
using Folder = JaldeMex.ProcessExpert.Instantiation.Folder;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using Image = System.Windows.Controls.Image;
using MessageBox = System.Windows.MessageBox;
using UpdateReplaceTemplateHelper = JaldeMex.ProcessExpert.InstantiationWorkArea.Helper.UpdateReplaceTemplateHelper;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
    /// <summary>
    /// ViewModel for <see cref="ApplicationInstance"/>
    /// </summary>
    public class InstanceViewModel : ExplorerGridItemViewModelBase, ICopyable, IUiPropertyDisplayer,
        IDesignedObject, IDropHandler, IDropTarget, ILinkEditorViewModel, IUpdateTemplateTarget,
        IReplaceTemplateHandler, IReplaceTemplateTarget
    {
        #region Fields

        private readonly ApplicationInstance instance;
        private bool isEditing;
        private bool cancelEditing;
        private bool frameActive;
        private IViewFrame editorFrame;
        private bool linkValidation;
        private bool isRenameCancelled;
        private bool showPropertiesInProgress;
        private string expression;

        #endregion

        /// <summary>
        /// Gets the AliasToolTip
        /// </summary>
        public string AliasToolTip
        {
            get
            {
                var folderViewModel = ParentItemViewModel as FolderViewModel;

                return folderViewModel != null
                    ? string.Format(CultureInfo.CurrentCulture, ApplicationTextResources.AliasToolTip,
                        folderViewModel.Identifier)
                    : null;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether instance is opened from explorer right click context menu.
        /// </summary>
        /// <value><c>true</c> if instance is loaded from explorer right click context menu; otherwise, <c>false</c>.</value>
        /// <remarks>
        /// This flag is to check whether instance is opened from explorer right click context menu.
        /// If instance is opened from explorer right click context menu, then open property frame in the target work area.
        /// </remarks>
        public bool IsOpenedByRightClick
        {
            get;
            set;
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="InstanceViewModel"/> class.
        /// </summary>
        /// <param name="model">given instance model</param>
        /// <param name="parentViewModel">given parent</param>
        /// <param name="view">The View.</param>
        public InstanceViewModel(Instance model, IInnerContentContainerTreeItemViewModel parentViewModel, IViewFrame view)
            : base(model, parentViewModel, view)
        {
            this.instance = (ApplicationInstance)Model;


            var tempInstance = instance;
            if (tempInstance != null)
            {
                // Links count as valid only when both the interface rule and the interface element
                // rule hold. The non-short-circuit & gives the same result as && for bools.
                linkValidation = tempInstance.IsInterfaceRuleValid & tempInstance.IsInterfaceElementRuleValid;
            }
            if (this.instance != null)
            {
                FullPath = ApplicationUtilities.GetFullPathSeparatedByBackslash(instance);

                //Compute property: alias is the full alias of the folder
                if (instance.Parent != null)
                {
                    Alias = GetAlias();
                }
                if (!string.IsNullOrEmpty(Alias))
                {
                    // The identifier is expected to begin with the concatenated folder aliases.
                    // Only the remaining part is edited, so the alias prefix cannot be renamed
                    // away.
                    expression = Identifier.Remove(0, Alias.Length);
                }
                else
                {
                    expression = Identifier;
                }

                if (view != null)
                {
                    // Graphic design, handler wiring and event subscriptions happen only when a
                    // view is given. Without a view, GraphicDesign stays null and later code that
                    // reads GraphicResourceKey would throw.
                    this.GraphicDesign = view.Content.Graphics.GetGraphicDesign(this.instance.Template);
                    this.IconResourceKey = this.GraphicDesign.GraphicResourceKey;


                    var frameViewModel = Frame.Content as FrameViewModel;
                    if (frameViewModel != null)
                    {
                        UpdateTemplateHandler = frameViewModel.UpdateTemplateHandler;
                    }
                    // These two subscriptions are undone in CleanUpmanagedResources. A view model
                    // created without a view never subscribed, yet cleanup still detaches, which
                    // is harmless for events.
                    instance.UsageCount.PropertyChanged += UsageCountPropertyChanged;
                    ShowWarningMessage = false;
                    var folderViewModel = ParentItemViewModel as BaseItemViewModel;

                    if (folderViewModel != null)
                    {
                        folderViewModel.InnerContentClosed += OnParentFolderClosed;
                    }
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the instance Id
        /// </summary>
        public override string Identifier
        {
            get
            {
                return instance.Identifier;
            }

            set
            { }
        }

        /// <summary>
        /// Gets the Instance template Identifier
        /// </summary>
        public string TemplateIdentifier
        {
            get
            {
                return instance.Template.Identifier;
            }
        }

        /// <summary>
        /// Gets the Instance template Id
        /// </summary>
        public string TemplateVersion
        {
            get
            {
                return instance.Template.Version.ToString();
            }
        }

        /// <summary>
        /// Gets the Instance template Desription
        /// </summary>
        public string TemplateDescription
        {
            get
            {
                return instance.Template.Description;
            }
        }

        /// <summary>
        /// Gets a boolean indicating whether the instance is valid
        /// </summary>
        public bool IsDataValid
        {
            get
            {
                return instance.IsDataValid;
            }
        }

        /// <summary>
        /// Gets the instance validation string
        /// </summary>
        public string DataValid
        {
            get
            {
                return IsDataValid ? TextResources.ValidLabel : TextResources.InvalidLabel;
            }
        }

        /// <summary>
        /// Gets the links validation string
        /// </summary>
        public string LinkValid
        {
             get
             {
                     return LinkValidation ? TextResources.ValidLabel : TextResources.InvalidLabel;
             }
        }

        /// <summary>
        /// Gets or sets the alias
        /// </summary>
        public string Alias
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the  alias visibility.
        /// </summary>
        public bool AliasVisibility
        {
            get
            {
                // This property is used to check whether alias to be shown or not.
                return !string.IsNullOrEmpty(Alias);
            }
        }

        /// <summary>
        /// Gets a boolean indicating whether the instance element is valid
        /// </summary>
        public bool IsElementRuleValid
        {
            get
            {
                return instance.IsElementRuleValid;
            }
        }

        /// <summary>
        /// Gets a boolean indicating whether the instance interface is valid
        /// </summary>
        public bool IsInterfaceRuleValid
        {
            get
            {
                return instance.IsInterfaceRuleValid;
            }
        }

        /// <summary>
        /// Gets a boolean indicating whether the interface element is valid
        /// </summary>
        public bool IsInterfaceElementRuleValid
        {
            get
            {
                return instance.IsInterfaceElementRuleValid;
            }
        }

        /// <summary>
        /// Gets a boolean indicating if validity is true
        /// </summary>
        public bool DataValidation
        {
            get
            {
                return (instance.IsDataValid & instance.IsElementRuleValid);
            }
        }

        /// <summary>
        /// Gets a boolean indicating whether the instace is assigned to a system
        /// </summary>
        public bool IsAssigned
        {
            get
            {
                return instance.UsageCount.Value > 0;
            }
        }

        /// <summary>
        /// Gets the assignement state
        /// </summary>
        public string AssignedState
        {
            get
            {
                return IsAssigned ? JaldeMex.ProcessExpert.CommonResources.Resources.TextResources.SWAssigned :
                    JaldeMex.ProcessExpert.CommonResources.Resources.TextResources.SWUnAssigned;
            }
        }

        /// <summary>
        /// Gets the instance's area attribute value
        /// </summary>
        public string Area
        {
            get
            {
                if (IsAreaInherited)
                {
                    // An inherited area is shown in angle brackets, e.g. "<Zone1>", to tell it
                    // apart from an area set on the instance itself.
                    return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", "<", instance.Area, ">");
                }
                else
                {
                    return instance.Area;
                }
            }
        }

        /// <summary>
        /// Gets a boolean indicating whether the area is inherited
        /// </summary>
        public bool IsAreaInherited
        {
            get
            {
                // Assumes the parent view model wraps an ApplicationFolder; any other parent
                // throws an InvalidCastException.
                var parentFolder = (ApplicationFolder)((IViewModel)ParentItemViewModel).Model;

                // Counts as inherited whenever the texts match, even if the instance set the same
                // value explicitly. An empty folder area never counts.
                return !string.IsNullOrEmpty(parentFolder.Area) && parentFolder.Area == instance.Area;
            }
        }

        /// <summary>
        /// Gets the instance's description attribute value
        /// </summary>
        public string Description
        {
            get
            {
                return instance.Description;
            }
        }

        /// <summary>
        /// Gets the link validation string
        /// </summary>
        public bool LinkValidation
        {
            get
            {
                return linkValidation;
            }

            set
            {
                linkValidation = value;
                RaiseViewModelPropertyChanged(() => LinkValidation);
            }
        }

        /// <summary>
        /// Gets the Command for viewing invalid Instance.
        /// </summary>
        public RelayCommand InvalidInstanceCommand
        {
            get { return new RelayCommand(InvalidInfo); }
        }

        /// <summary>
        /// Gets the collection of context menu commands for this instance.
        /// </summary>
        public override IEnumerable<System.Windows.Input.ICommand> Commands
        {
            get
            {
                return Frame.DomainObjectService.GetContextMenuCommands(Model, this);
            }
        }

        private int workAreaIndex = -1;
        private int groupIndex = -1;

        #endregion

        #region Private methods

        /// <summary>
        /// Concatenates the aliases of every folder in the hierarchy, in enumeration order. It
        /// returns empty when the instance is not hierarchical, so AliasVisibility hides the alias.
        /// </summary>
        private string GetAlias()
        {
            string alias = string.Empty;
            References<Folder> folderHierarchy = instance.FolderHierarchy;
            if (!instance.IsHierarchical)
            {
                return string.Empty;
            }
            foreach (var folder in folderHierarchy)
            {
                alias += folder.Alias;
            }
            return alias;
        }

        /// <summary>
        /// Event handler invoked on usage count changed.
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event containing the property which changed</param>
        private void UsageCountPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            RaiseViewModelPropertyChanged(() => IsAssigned);
        }
        #endregion

        /// <summary>
        /// Releases the event subscriptions of this view model.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            instance.UsageCount.PropertyChanged -= UsageCountPropertyChanged;
            var folderViewModel = ParentItemViewModel as BaseItemViewModel;
            if (folderViewModel != null)
            {
                folderViewModel.InnerContentClosed -= OnParentFolderClosed;
            }
            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Refreshes the view model when a property of the model changes.
        /// </summary>
        /// <param name="sender">event source</param>
        /// <param name="e">event containing the property which changed</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);
            // Link validity is cached in a field, so it must be recomputed here when either rule
            // flag changes.
            if (e.PropertyName == "IsInterfaceRuleValid" || e.PropertyName == "IsInterfaceElementRuleValid")
            {
                LinkValidation = instance.IsInterfaceRuleValid & instance.IsInterfaceElementRuleValid;
            }

            if (e.PropertyName.Equals("Template"))
            {
                // Model changes may arrive off the UI thread. The graphic design is rebuilt and
                // the template texts are refreshed synchronously on the dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    GraphicDesign = Frame.Content.Graphics.GetGraphicDesign(instance.Template);
                    RaiseViewModelPropertyChanged(() => TemplateVersion);
                    RaiseViewModelPropertyChanged(() => TemplateIdentifier);
                });
            }

            // Re-raises the model's property name so bindings to same-named view model properties
            // update.
            RaiseViewModelPropertyChanged(e.PropertyName);
            // Recomputed on every model change, because folder aliases or hierarchy may have
            // changed.
            Alias = GetAlias();
            if (e.PropertyName == "Identifier")
            {
                if (!string.IsNullOrEmpty(Alias))
                {
                    expression = Identifier.Remove(0, Alias.Length);
                }
                else
                {
                    expression = Identifier;
                }
                RaiseViewModelPropertyChanged(() => Expression);
            }

            // Once hierarchy is turned off, the alias no longer prefixes the name, so the display
            // name becomes the bare identifier.
            if (e.PropertyName == "IsHierarchical" && !instance.IsHierarchical)
            {
                Alias = string.Empty;
                DisplayName = Identifier;
            }
        }

        #region ICopiableEntity Members

        /// <summary>
        /// Determines whether this viewmodel allows to be copied.
        /// </summary>
        /// <returns>true, if copy is allowed. false, otherwise.</returns>
        public bool AllowCopy()
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Override behavior when rename is cancel
        /// </summary>
        /// <param name="propertyName">property name</param>
        public override void CancelRename(string propertyName)
        {
            if (propertyName == "Expression")
            {
                var identifiable = Model as IIdentifiable;
                if (identifiable != null)
                {
                    // Must be set before Expression is assigned, because the Expression setter
                    // reads and clears it.
                    isRenameCancelled = true;
                    // The identifier must start with the alias for Remove to succeed; a shorter
                    // identifier would make Remove throw.
                    Expression = string.IsNullOrWhiteSpace(Alias) ? identifiable.Identifier : identifiable.Identifier.Remove(0, Alias.Length);
                    RemoveValidationErrors(propertyName);
                }
            }
        }
        /// <summary>
        /// Starts editing mode
        /// </summary>
        public override void Rename()
        {
            // Start editing only in UI thread.
            DispatchHelper.DispatcherQueueBackground(() => IsEditing = true);
        }

        /// <summary>
        /// Gets or sets a boolean indicating whether this element is being renamed
        /// </summary>
        public override bool CancelEditing
        {
            get
            {
                return cancelEditing;
            }

            set
            {
                cancelEditing = value;
                RaiseViewModelPropertyChanged("CancelEditing");
            }
        }

        /// <summary>
        /// Gets or sets a boolean indicating whether this element is being renamed
        /// </summary>
        public override bool IsEditing
        {
            get
            {
                return isEditing;
            }
            set
            {
                // Entering edit mode first tries to take an exclusive write lock. If the lock is
                // refused, the flag falls back to false but the change notification is still
                // raised, so the view drops out of edit mode.
                if (isEditing != value)
                {
                    isEditing = value;
                    if (isEditing)
                    {
                        if (!AcquireLockForRename())
                        {
                            isEditing = false;
                        }
                    }
                    else
                    {
                        ReleaseLockForRename();
                    }
                    RaiseViewModelPropertyChanged("IsEditing");
                }
            }
        }

        /// <summary>
        /// Acquires exclusive write lock for instace for rename operation.
        /// </summary>
        /// <returns>true if acquires lock succesfully ; false otherwise.</returns>
        private bool AcquireLockForRename()
        {
            // Any fault in the result, including another session holding the instance, counts as
            // failure to start the rename.
            var commandResult = Frame.DomainObjectService.ExecuteCommand(new AcquireExclusiveWriteLockOnFrame()
            {
                EntitiesInfo = new List<TransientEntityInfo>() { new TransientEntityInfo { Entity = instance, Identifier = instance.Identifier } },
                Purpose = TextResources.ActionRename
            });
            if (commandResult.Result.Fault != null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Releases instance lock after rename.
        /// </summary>
        private void ReleaseLockForRename()
        {
            Frame.DomainObjectService.ExecuteCommand(new ReleaseExclusiveWriteLockOnFrame() { Entities = new List<Entity> { (Entity)Model } });
        }

        /// <summary>
        /// Finds system key
        /// </summary>
        public long FindSystemKey()
        {
            return InstantiationWorkArea.Helper.CommonHelper.FindSystem(Frame).Key;
        }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        public string DisplayName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets full path for an entity.
        /// </summary>
        public string FullPath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the copy data text format.
        /// </summary>
        /// <returns>Copy data in text format.</returns>
        public string CopyDataTextFormat()
        {
            var entity = Model as ApplicationInstance;
            if (entity == null)
            {
                return string.Empty;
            }
            // Text clipboard form: identifier, database and runtime type, joined by semicolons.
            return entity.Identifier + ";" + entity.Database + ";" + entity.GetType();
        }

        /// <summary>
        /// Gets the Copy data in object format.
        /// </summary>
        /// <returns>Copy data in object format.</returns>
        public Entity CopyDataInternalFormat()
        {
            return Model as ApplicationInstance;
        }

        /// <summary>
        ///  Opens dialog when right clicks on invalid instance.
        /// </summary>
        private void InvalidInfo()
        {
            InvalidInstanceDialog.OpenDialogWithData(instance, Frame);
        }

        /// <summary>
        /// Gets the instance deletion confirmation message
        /// </summary>
        public override string ConfirmationMessage()
        {
            return string.Format(CultureInfo.InvariantCulture, TextResources.DeleteConfirmationMessage, DisplayTypeName);
        }

        /// <summary>
        /// Gets the deletion confirmation title
        /// </summary>
        public override string ConfirmationTitle()
        {
            var title = Identifier + ": " + TextResources.ActionDelete;
            return title;
        }

        /// <summary>
        /// Determines whether this instance can be deleted.
        /// </summary>
        /// <returns>A <see cref="DeleteConfirmationData"/> value</returns>
        public override DeleteConfirmationData CanDelete()
        {
            return new DeleteConfirmationData() { IsVisible = true, CanDelete = true };
        }

        /// <summary>
        /// Checks whether properties can be  shown or not.
        /// </summary>
        public bool CanShowProperties()
        {
            return false;
        }

        /// <summary>
        /// Executes the ShowInstanceProperties method with default index
        /// </summary>
        public void ShowProperties()
        {
            this.ShowInstanceProperties();
        }

        /// <summary>
        /// Shows the application instance's property frame  
        /// </summary>
        /// <param name="frame">the current view frame</param>
        /// <param name="instance">The instance for which to show properties.</param>
        /// <returns>The view frame of the local instance property frame, which has been opened.</returns>
        public IViewFrame ShowProperties(IViewFrame frame, object instance)
        {
            var instanceModel = (ApplicationInstance)Model;

            // The frame key combines the model key with this view model's hash code, so separate
            // view models of the same instance get distinct editor frames.
            var frameInstanceKey = instanceModel.Key.ToString(CultureInfo.InvariantCulture) + GetHashCode().ToString();

            var propertyFrame = new FrameCreationParameters(
                                    frame.System,
                                    "Project",
                                    "InstanceEditor",
                                    typeof(InstanceEditor.FrameViewModel),
                                    frameInstanceKey,
                                    () => new InstanceEditor.FrameViewModel(instanceModel, frame)) { Hidden = false };

            // Opens in the first work area of the workspace that owns the given frame's owner,
            // rather than next to the explorer.
            editorFrame = frame.Owner.Owner.FirstOrDefaultWorkArea.OpenFrame(propertyFrame);
            editorFrame.Content.Title = this.Identifier;

            editorFrame.IconResourceKey = "TwsCompositeAppDesign";
            editorFrame.LoadData();

            editorFrame.Content.Title = instanceModel.Identifier;

            var entitiesInfo = new List<TransientEntityInfo>();
            foreach (Instance linkedInstance in ApplicationUtilities.GetLinkedInstances(instanceModel))
            {
                entitiesInfo.Add(new TransientEntityInfo()
                {
                    Entity = linkedInstance,
                    Identifier = linkedInstance.Identifier
                });
            }

            // Locks the instance together with every linked instance for editing. Edit mode loads
            // only if the whole lock succeeds; otherwise HandleInstanceEditorFault offers a
            // view-only mode.
            var commandResult = editorFrame.DomainObjectService.ExecuteCommand(new AcquireExclusiveAllLockOnFrame()
            {
                EntitiesInfo = new List<TransientEntityInfo> { new TransientEntityInfo { Entity = instanceModel, Identifier = instanceModel.Identifier } },
                LinkedEntitiesInfo = entitiesInfo,
                Purpose = "instance modification"
            });

            // The in-progress flag is cleared however the lock request ends, so a later open is
            // not blocked.
            commandResult.OnInvocationCompleted(() =>
            {
                this.showPropertiesInProgress = false;
            });

            commandResult.ProceedWith(
                result =>
                {
                    var localPropertyFrame = editorFrame.Content as InstanceEditor.FrameViewModel;
                    if (localPropertyFrame != null)
                    {
                        localPropertyFrame.LoadInstanceEditorInEditMode();
                    }
                });

            commandResult.HandleFaults(this.HandleInstanceEditorFault, true);
            editorFrame.IsClosable = true;
            editorFrame.Content.IsBusy = false;
            editorFrame.Activate();

            return editorFrame;
        }

        /// <summary>
        /// Show instance properties based on index
        /// </summary>
        /// <param name="index">Index of the frame.</param>
        /// <param name="targetFrame">Target Frame.</param>
        /// <param name="targetWorkArea">Target WorkArea.</param>
        /// <param name="workAreaIndex">Target work area index.</param>
        /// <param name="groupIndex">Target group index.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public void ShowInstanceProperties(int index = int.MaxValue, IViewFrame targetFrame = null, IWorkArea targetWorkArea = null, int workAreaIndex = -1, int groupIndex = -1)
        {
            // Guards against reopening while an earlier lock request is still pending. The flag is
            // cleared by the lock callbacks and the fault handler.
            if (showPropertiesInProgress)
            {
                return;
            }

            var instanceModel = (ApplicationInstance)Model;

            // An instance whose template is invalid cannot open in the editor; the user gets only
            // a message.
            if (!instanceModel.Template.Valid)
            {
                var title = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", Identifier, ApplicationTextResources.ActionOpenInstanceEditor);

                ViewModelMessageServiceHelper.ShowDetailedMessageBlockingAll(this, ApplicationTextResources.InstanceInvalidMessage, ApplicationTextResources.InvalidInstanceDetails, title, GraphicDesign.GraphicResourceKey, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK);

                return;
            }

            var folderViewModel = ParentItemViewModel as BaseItemViewModel;

            var frameInstanceKey = instanceModel.Key.ToString(CultureInfo.InvariantCulture) + GetHashCode().ToString();

            var propertyFrame = new FrameCreationParameters(
                                    Frame.System,
                                    "Application",
                                    "InstanceEditor",
                                    typeof(InstanceEditor.FrameViewModel),
                                    frameInstanceKey,
                                    () => new InstanceEditor.FrameViewModel(instanceModel, this.Frame)) { Hidden = true };

            // With no folder parent nothing opens, and the call does nothing silently.
            if (folderViewModel != null)
            {
                //Checks wether a property frame is already open
                frameActive = FramesManager.GetFrame(propertyFrame.Signature) != null;
                // An editor already open for this instance is moved into a new work area when both
                // target indexes are given, instead of being opened again.
                if (frameActive && workAreaIndex != -1 && groupIndex != -1)
                {
                    ActivateFrameInNewWorkArea(workAreaIndex, groupIndex);

                    return;
                }

                var frame = (folderViewModel.Frame.Content as FrameViewModel).InnerWorkspace;

                // Stored for HandleInstanceEditorFault, which places the view-only frame in the
                // same way.
                this.workAreaIndex = workAreaIndex;
                this.groupIndex = groupIndex;

                // int.MaxValue means no explicit position. In that case the frame goes to the
                // right-clicked work area, the active frame's work area, or the first work area.
                editorFrame = null;
                if (index != int.MaxValue)
                {
                    index = GetWorkFrameIndex(index, targetFrame, frame, propertyFrame);
                }
                else
                {
                    if (IsOpenedByRightClick)
                    {
                        // If the target work area is not in this workspace, the frame opens in the
                        // first work area instead.
                        GetWorkArea(targetWorkArea, frame, propertyFrame);
                    }
                    else
                    {
                        var currentFrame = frame.AllFrames.FirstOrDefault(x => x.IsActive);
                        if (currentFrame != null)
                        {
                            editorFrame = currentFrame.Owner.OpenFrame(propertyFrame);
                        }
                        else
                        {
                            editorFrame = frame.FirstOrDefaultWorkArea.OpenFrame(propertyFrame);
                        }
                    }
                }

                if (editorFrame == null)
                {
                    editorFrame = frame.FirstOrDefaultWorkArea.OpenFrame(propertyFrame);
                }

                editorFrame.LoadData();

                editorFrame.IconResourceKey = GraphicDesign.GraphicResourceKey;
                editorFrame.IsClosable = true;
                // A frame that is already loaded already holds its locks, so it is only placed and
                // activated.
                if (editorFrame.IsLoaded)
                {
                    ActivateFrameInNewWorkArea(workAreaIndex, groupIndex);
                    return;
                }

                // Set only after the early returns, so the guard covers just the span of the lock
                // request.
                this.showPropertiesInProgress = true;

                var entitiesInfo = new List<TransientEntityInfo>();
                foreach (Instance linkedInstance in ApplicationUtilities.GetLinkedInstances(instanceModel))
                {
                    entitiesInfo.Add(new TransientEntityInfo()
                    {
                        Entity = linkedInstance,
                        Identifier = linkedInstance.Identifier
                    });
                }

                editorFrame.Content.Title = instanceModel.Identifier;

                var commandInvocation = editorFrame.DomainObjectService.ExecuteCommand(new AcquireExclusiveAllLockOnFrame()
                {
                    EntitiesInfo = new List<TransientEntityInfo> { new TransientEntityInfo { Entity = instanceModel, Identifier = instanceModel.Identifier } },
                    LinkedEntitiesInfo = entitiesInfo,
                    Purpose = "instance modification"
                }
            );

                commandInvocation.OnInvocationCompleted(() =>
                {
                    this.showPropertiesInProgress = false;
                });

                commandInvocation.ProceedWith(
                    result =>
                    {
                        var localPropertyFrame = editorFrame.Content as InstanceEditor.FrameViewModel;
                        if (localPropertyFrame != null)
                        {
                            localPropertyFrame.LoadInstanceEditorInEditMode();
                        }

                        if (frameActive)
                        {
                            ActivateFrameInNewWorkArea(workAreaIndex, groupIndex);
                        }
                        else
                        {
                            // A frame without an owner has been closed in the meantime, so it is
                            // not shown.
                            if (editorFrame.Owner != null)
                            {
                                if (workAreaIndex != -1 && groupIndex != -1)
                                {
                                    ActivateFrameInNewWorkArea(workAreaIndex, groupIndex);
                                }
                                else
                                {
                                    editorFrame.Show(index);
                                }
                            }
                        }
                        this.showPropertiesInProgress = false;
                    });
                commandInvocation.HandleFaults(this.HandleInstanceEditorFault, true);
            }
        }

        /// <summary>
        /// Both indexes must be valid; -1 in either means stay in place. The old work area is
        /// closed if moving the frame left it empty.
        /// </summary>
        private void ActivateFrameInNewWorkArea(int workAreaIndex, int groupIndex)
        {
            if (workAreaIndex != -1 && groupIndex != -1)
            {
                IWorkArea oldWindow = editorFrame.Owner;
                editorFrame.Owner.Owner.CreateNewWorkArea(workAreaIndex, groupIndex).AttachFrame(editorFrame);

                if (oldWindow != null)
                {
                    if (oldWindow.Frames.Count == 0)
                    {
                        oldWindow.CloseWorkArea();
                    }
                }
                editorFrame.Activate();
            }
        }

        /// <summary>
        /// Get work area based on target work area
        /// </summary>
        /// <param name="targetWorkArea">target work area.</param>
        /// <param name="innerWorkSpace">target workspace.</param>
        /// <param name="parameter">frameCreationParameters.</param>
        private void GetWorkArea(IWorkArea targetWorkArea, IWorkspace innerWorkSpace, FrameCreationParameters parameter)
        {
            foreach (IWorkAreaGroup group in innerWorkSpace.WorkAreaGroups)
            {
                foreach (IWorkArea workArea in group.WorkAreas)
                {
                    if (targetWorkArea == workArea)
                    {
                        editorFrame = workArea.OpenFrame(parameter);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// get work frame based on specific index.
        /// </summary>
        /// <param name="index">index.</param>
        /// <param name="targetFrame">target frame.</param>
        /// <param name="innerWorkSpace">target work space.</param>
        /// <param name="parameter">frameCreationParameters.</param>
        private int GetWorkFrameIndex(int index, IViewFrame targetFrame, IWorkspace innerWorkSpace, FrameCreationParameters parameter)
        {
            foreach (IWorkAreaGroup group in innerWorkSpace.WorkAreaGroups)
            {
                foreach (IWorkArea workArea in group.WorkAreas)
                {
                    foreach (IViewFrame frame in workArea.Frames)
                    {
                        if (targetFrame == frame)
                        {
                            // Opens just after the target frame. The returned index is passed to
                            // Show later; int.MaxValue is returned when the target frame is not
                            // found.
                            index++;
                            editorFrame = workArea.OpenFrame(parameter, false, false, index, 0);

                            return index;
                        }
                    }
                }
            }

            return int.MaxValue;  // Special Index corresponding to the last frame. 
        }

        /// <summary>
        /// Handles the result of a command by displaying a message.
        /// </summary>
        /// <param name="commandResult">The result.</param>
        public void HandleEditorFault(Result commandResult)
        {
            // When the link editor lock is refused, a newly opened frame switches to read-only
            // with instance drop turned off. An already open frame is just brought forward.
            var concurrentUsageFault = commandResult.Fault as ConcurrentUsageFault;
            if (concurrentUsageFault != null)
            {
                if (frameActive == false)
                {
                    var editorFramework = editorFrame.Content as LinkEditor.FrameViewModel;
                    if (editorFramework != null)
                    {
                        editorFramework.AllowInstanceDrop = false;
                    }
                    ApplicationUtilities.OpenLinksEditorInReadOnlyMode(commandResult, editorFrame, Identifier, (ApplicationInstance)Model);
                }
                else
                {
                    editorFrame.Activate();
                }
            }
            else
            {
                this.HandleFault(commandResult, Branding.BrandingResourceMapper.ProductName, "Application");
            }
        }

        /// <summary>
        /// Handles the instance editor fault. 
        /// If it could not acquire lock on instance and its linked entities, then opens the instance in view mode, if user confirms.
        /// Closes the property frame, otherwise.
        /// </summary>
        /// <param name="commandResult">command result</param>
        [SuppressMessage("PESRules.PESStyleRules", "SE2003:MaxNestedLevel", Justification = "Reviewed. Suppression is OK here.")]
        private void HandleInstanceEditorFault(Result commandResult)
        {
            var concurrentUsageFault = commandResult.Fault as ConcurrentUsageFault;
            if (concurrentUsageFault != null)
            {
                // The "try again later" text is removed because the user is offered a view-only
                // mode instead.
                string errorMessage = concurrentUsageFault.Message.Replace(TextResources.LabelPleaseTryAgainLater, string.Empty);
                string confirmationMessage = errorMessage + ApplicationTextResources.OpeningInstanceEditorConfirmation;

                var title = string.Format(
                                    CultureInfo.InvariantCulture,
                                    "{0}: {1}",
                                    Identifier,
                                    ApplicationTextResources.ActionOpenInstanceEditor);

                // replace the message with the name of the system holding the lock
                concurrentUsageFault.Message = concurrentUsageFault.EntityLockDetails.SystemName;

                if (frameActive == false)
                {
                    var messageService = ClientContext.Instance.Host.MessageService;
                    var result = messageService.ShowMessageBlockingAll(
                        editorFrame,
                        confirmationMessage,
                        title,
                        "StruxureWareGreenLogo16",
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Question,
                        MessageBoxResult.No,
                        ViewModelMessageServiceHelper.GetLockMessageBoxDetails(concurrentUsageFault, editorFrame));

                    // Yes keeps the frame open in read-only view mode. No closes the frame and its
                    // work area if that leaves the area empty.
                    if (result == MessageBoxResult.Yes)
                    {
                        editorFrame.IconResourceKey = GraphicDesign != null ? GraphicDesign.GraphicResourceKey : "TwsCompositeAppDesign";
                        editorFrame.Content.Title = this.Identifier + " (View)";
                        var frameViewModel = editorFrame.Content as InstanceEditor.FrameViewModel;
                        if (frameViewModel != null)
                        {
                            frameViewModel.LockedForView = true;
                            frameViewModel.LoadInstanceEditorInReadOnlyMode();
                        }

                        if (workAreaIndex != -1 && groupIndex != -1)
                        {
                            ActivateFrameInNewWorkArea(workAreaIndex, groupIndex);
                        }
                        else
                        {
                            editorFrame.Show(int.MaxValue);
                        }
                    }
                    else
                    {
                        // Close property frame if user does not want to open in read-only mode.
                        editorFrame.TryClose();
                        // The owner is read after TryClose. If closing detached the frame, the
                        // owner is null and the work area stays open.
                        var editorFrameOwner = editorFrame.Owner;

                        // Close the existing work area if there are no frames in the work area.
                        if (editorFrameOwner != null && editorFrameOwner.Frames.Count == 0)
                        {
                            editorFrame.Owner.CloseWorkArea();
                        }
                    }
                }
                else
                {
                    editorFrame.Activate();
                }
            }
            else
            {
                this.HandleFault(commandResult, Branding.BrandingResourceMapper.ProductName, "Application");
            }

            // Cleared on every path, so a refused lock never leaves the open guard stuck on.
            showPropertiesInProgress = false;
        }

        /// <summary>
        /// Gets or sets a property to indicate whether an instance is showing properties in this session.
        /// </summary>
        public bool IsShowingProperties { get; set; }

        public bool IsPropertiesVisible { get; set; }

        /// <summary>
        /// Drop the Interface link onto the target
        /// </summary>
        /// <param name="dragDropInformation">The dragged</param>
        public void OnDrop(DragDropInformation dragDropInformation)
        {
            DragDropUtility.SetValueOnDrop((IExplorerTreeItemViewModel)this.ParentItemViewModel, dragDropInformation.DropTarget, dragDropInformation.Data, (IBusyIndicator)this.ParentItemViewModel, true);
        }

        /// <summary>
        /// Determines whether the dragged is authorized to be dropped in the target
        /// </summary>
        /// <param name="dragDropInformation">The dragged</param>
        /// <returns>The drag status.</returns>
        public DragStatus CanDrop(DragDropInformation dragDropInformation)
        {
            return DragDropUtility.GetDragStatus(dragDropInformation, string.Empty);
        }

        /// <summary>
        /// Opens the links editor in the given workspace.
        /// </summary>
        public IViewFrame OpenLinkEditor(IWorkspace workspace)
        {
            var applicationInstance = (ApplicationInstance)this.Model;

            var linkEditorModule = new FrameCreationParameters(
                 workspace.Owner.System,
                 "Project",
                 "LinkEditor",
                 typeof(FrameViewModel),
                 applicationInstance.Key,
                 () => new LinksEditorContextFrameViewModel(applicationInstance, Frame)) { Hidden = true };

            // Read before OpenFrame, which would register the frame and make this always true.
            frameActive = FramesManager.GetFrame(linkEditorModule.Signature) != null;
            var entitiesInfo = LinkEditor.InstanceViewModel.GetEntitiesInfoForLocking(applicationInstance);
            editorFrame = workspace.FirstOrDefaultWorkArea.OpenFrame(linkEditorModule);
            editorFrame.IconResourceKey = "LinkEditorIcon";
            if (editorFrame.IsLoaded)
            {
                editorFrame.Activate();
                return editorFrame;
            }

            // Link editors take only a view lock on the instance and its linked entities; a
            // refusal goes to HandleEditorFault.
            var commandInvocation = editorFrame.DomainObjectService.ExecuteCommand(new AcquireViewLockOnFrame()
            {
                EntitiesInfo = entitiesInfo,
                Purpose = "ApplicationEditors"
            });

            commandInvocation.ProceedWith(
                () =>
                {
                    if (frameActive)
                    {
                        editorFrame.Activate();
                    }
                    else
                    {
                        editorFrame.Show(int.MaxValue);
                    }

                    editorFrame.Content.Title = this.Identifier;
                    CloseFrameHandler.EnableFrames(editorFrame, false, true);
                    editorFrame.LoadData();
                });
            commandInvocation.HandleFaults(this.HandleEditorFault, true);
            return editorFrame;
        }

        /// <summary>
        /// Open Links Editor and will get the read only lock from other editors
        /// </summary>
        public void OpenLinkEditor(long instanceKeyToSelectOnLoad = 0)
        {
            // The key parameter is ignored, and the editor opens as not coming from a container.
            OpenLinksEditor(false, 0, 0, 0);
        }

        /// <summary>
        /// Open Links Editor and will get the read only lock from other editors
        /// </summary>
        public void OpenLinksEditor(bool openedFromContainer = false, long containerKey = 0, long projectKey = 0, long facetKey = 0)
        {
            var applicationInstance = (ApplicationInstance)this.Model;
            FrameCreationParameters linkEditorModule = null;
            linkEditorModule = new FrameCreationParameters(
                 Frame.System,
                 "Application",
                 "LinkEditor",
                 typeof(FrameViewModel),
                 applicationInstance.Key,
                 () => new LinksEditorContextFrameViewModel(applicationInstance, Frame) { OpenedFromContainer = openedFromContainer, ContainerKey = containerKey, ProjectKey = projectKey, FacetKey = facetKey }) { Hidden = true };

            //Checks wether a property frame is already open
            frameActive = FramesManager.GetFrame(linkEditorModule.Signature) != null;
            var entitiesInfo = LinkEditor.InstanceViewModel.GetEntitiesInfoForLocking(applicationInstance);
            var currentFrame = (((IViewModel)ParentItemViewModel).Frame.Content as FrameViewModel).InnerWorkspace.AllFrames.FirstOrDefault(x => x.IsActive);
            if (currentFrame != null)
            {
                editorFrame = currentFrame.Owner.OpenFrame(linkEditorModule);
            }
            else
            {
                var innerWorkSpace = (((IViewModel)ParentItemViewModel).Frame.Content as FrameViewModel).InnerWorkspace;
                editorFrame = innerWorkSpace.FirstOrDefaultWorkArea.OpenFrame(linkEditorModule);
            }

            editorFrame.IconResourceKey = "LinkEditorIcon";
            if (editorFrame.IsLoaded)
            {
                // For an editor that is already loaded, the container context is refreshed only
                // when opening from a container. Otherwise the stored context is kept.
                if (openedFromContainer)
                {
                    var frameViewModel = editorFrame.Content as LinksEditorContextFrameViewModel;
                    if (frameViewModel != null)
                    {
                        frameViewModel.OpenedFromContainer = openedFromContainer;
                        frameViewModel.ContainerKey = containerKey;
                        frameViewModel.ProjectKey = projectKey;
                        frameViewModel.FacetKey = facetKey;
                    }
                }

                editorFrame.Activate();
                return;
            }

            var commandInvocation = editorFrame.DomainObjectService.ExecuteCommand(new AcquireViewLockOnFrame()
            {
                EntitiesInfo = entitiesInfo,
                Purpose = "ApplicationEditors"
            });

            commandInvocation.ProceedWith(
                () =>
                {
                    if (frameActive)
                    {
                        editorFrame.Activate();
                    }
                    else
                    {
                        editorFrame.Show(int.MaxValue);
                    }

                    editorFrame.Content.Title = this.Identifier;
                    CloseFrameHandler.EnableFrames(editorFrame, false, true);
                    editorFrame.LoadData();
                });
            commandInvocation.HandleFaults(this.HandleEditorFault, true);
        }

        /// <summary>
        /// Updates the template on data object side.
        /// </summary>
        /// <param name="allTarget">all selected instances.</param>
        public void UpdateTemplate(List<object> allTarget)
        {
            UpdateReplaceTemplateHelper.DoUpdateTemplate(this, allTarget, true, false, null);
        }
        /// <summary>
        /// Replaces the template.
        /// </summary>
        /// <param name="updateTemplateCommand">The update template command.</param>
        /// <param name="itemsToReplace">The items to replace.</param>
        public void ReplaceTemplate(UserCommand updateTemplateCommand, IList<IViewModel> itemsToReplace)
        {
            var selectionTitle = string.Format(
                System.Globalization.CultureInfo.InvariantCulture,
                ApplicationTextResources.ReplaceTemplateTitle,
                Identifier);

            UpdateReplaceTemplateHelper.ReplaceTemplateForSelectedInstances(itemsToReplace, updateTemplateCommand, UpdateTemplateHandler, selectionTitle);
        }

        /// <summary>
        /// Gets the UpdateTemplateHandler.
        /// </summary>
        public IUpdateReplaceTemplateHandler UpdateTemplateHandler { get; private set; }

        /// <summary>
        /// Gets a boolean value indicates if should show the warning message box.
        /// </summary>
        public bool ShowWarningMessage { get; private set; }

        public override Tuple<bool, bool> CanRename()
        {
            return new Tuple<bool, bool>(true, true);
        }

        public override string DisplayTypeName
        {
            get
            {
                return JaldeMex.ProcessExpert.CommonResources.Resources.TextResources.Instance;
            }
        }

        public string CurrentTemplate
        {
            get
            {
                return this.TemplateIdentifier;
            }
        }

        /// <summary>
        /// The rename text shown in the grid: the identifier without the folder alias prefix. With
        /// alias "P1" and identifier "P1Pump", the expression is "Pump". Setting it sends the
        /// trimmed value as an identifier update to the server, and a fault keeps editing open.
        /// </summary>
        public string Expression
        {
            get
            {
                return expression;
            }
            set
            {
             string exp = value.Trim();
            // While editing, an unchanged value still falls through so that the property change is
            // raised and a cancelled rename can leave editing mode.
            if (expression != exp || IsEditing)
            {
                if (expression != exp)
                {
                    expression = exp;
                    CommandInvocation commandInvocation = UpdateItemIdentifier(exp);
                    commandInvocation.ProceedWith(
                        args =>
                        {
                        RemoveValidationErrors("Expression");
                            RaiseViewModelPropertyChanged(() => Identifier);
                        });
                // A rejected name turns into a validation error on Expression and forces editing
                // back on, so the user can correct the text.
                commandInvocation.HandleFaults(args =>
                    {
                        ValidateObject(args, "Expression");
                        IsEditing = true;
                    });
                    commandInvocation.OnInvocationCompleted(() =>
                    {
                        // A concurrent usage fault means another session holds the instance. The
                        // pending error is dropped and the identifier is re-read from the model
                        // instead of being left as an edit error.
                        if (commandInvocation.Result != null && commandInvocation.Result.Fault != null && commandInvocation.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                        {
                            RemoveValidationErrors("Expression");
                            var identifiable = Model as IIdentifiable;
                            if (identifiable != null)
                            {
                                Identifier = identifiable.Identifier;
                            }
                            RaiseViewModelPropertyChanged(() => Identifier);
                        }   
                        // Editing is switched off on completion whatever the result. Because
                        // IsEditing releases the write lock when it turns false, the lock taken
                        // for the rename is let go here.
                        IsEditing = false;
                        IsBusy = false;
                    });
                }
                RaiseViewModelPropertyChanged(() => Expression);
            // Set by CancelRename. Assigning the restored text comes back through this setter, and
            // this step ends editing (and releases the lock) only after that.
            if (isRenameCancelled)
            {
                isRenameCancelled = false;
                IsEditing = false;
            }
            }
            }
        }

        /// <summary>
        /// Displayed if a user wants to rename a element.
        /// </summary>
        /// <param name="value">Name  of the new object.</param>
        /// <returns>A CommandInvocation of the command to execute on the server.</returns>
        protected override CommandInvocation UpdateItemIdentifier(string value)
        {
            return UpdateProperty(() => Expression, CommandInvokingEnvironments.Client, value);
        }

        /// <summary>
        /// Used to update a property.
        /// </summary>
        /// <typeparam name="T">Type of the property.</typeparam>
        /// <param name="propertyExpression">Expression to extract the name of the target member.</param>
        /// <param name="commandInvokingEnvironment">Allow to know on which tier the action should be done.</param>
        /// <param name="newPropertyValue">New value of the property.</param>
        /// <param name="oldPropertyValue">Old value of the property. Used for undo.</param>
        /// <returns>The CommandInvocation used.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Suppression is OK here.")]
        protected override CommandInvocation UpdateProperty<T>(Expression<Func<T>> propertyExpression, CommandInvokingEnvironments commandInvokingEnvironment, object newPropertyValue, object oldPropertyValue = null)
        {
            var memberExpression = propertyExpression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException("'propertyExpression' should be a member expression");
            }

            var domainObjectService = this.Frame.DomainObjectService;
            var target = instance;
            const CommandTriggers Trigger = CommandTriggers.UpdateInstanceByIdentifier;
            // Renames go through the instance update trigger with the "$Name" parameter, tagged as
            // edited from the explorer. The property name is taken from the expression.
            var updateArguments = new UpdateParameterArgs { Expression = memberExpression.Member.Name, Path = string.Empty, ParameterName = "$Name", OldValue = oldPropertyValue, NewValue = newPropertyValue, InstanceEditionFromExplorer = true };
            return domainObjectService.TryExecuteCommandUsingTrigger(target, Trigger, updateArguments, commandInvokingEnvironment);
        }

       #region Event Handlers

       /// <summary>
       /// Occurs when parent folder is closed, if its associated property view is not closed still
       /// </summary>
       /// <param name="sender">Source of the event</param>
       /// <param name="e">Provides event data for OnParentFolderClosed event</param>
       private void OnParentFolderClosed(object sender, EventArgs e)
       {
           // Closes the editor only while its lock request is still pending, so an editor whose
           // locks are settled stays open after the folder closes.
           if (editorFrame != null && showPropertiesInProgress)
           {
               editorFrame.Close(true);
           }
       }

       #endregion

       /// <summary>
        /// Gets the editorframe id, if present
        /// </summary>
        public Guid EditorFrameId
        {
            get
            {
                // Only an instance editor frame counts. A link editor stored in the same field
                // yields Guid.Empty.
                if (editorFrame != null && editorFrame.Content is InstanceEditor.FrameViewModel)
                {
                    return editorFrame.FrameId;
                }

                return Guid.Empty;
            }
        }

        /// <summary>
        /// Gets a boolean value indicates if items browser loaded.
        /// </summary>
        public bool IsApplicationBrowserLoaded
        {
            get
            {
                // Assumes the frame context is an ApplicationExplorerContext; any other context
                // throws an InvalidCastException.
                return ((Search.ApplicationExplorerContext)Frame.ContextInfo).Editor.TreeViewBrowserViewModel.Loaded;
            }
        }

        /// <summary>
        /// <see cref="GraphicDesign"/>.
        /// </summary>
        GraphicDesign IDesignedObject.GraphicDesign
        {
            get { return base.GraphicDesign; }
            set { base.GraphicDesign = value; }
        }
    }
}
