/*
 * Abstract base view model for a node in the explorer tree, wrapping a model object and exposing
 * its display name, expansion, selection, editing and busy state to bindings. A rename typed in
 * the view enters through ChangeNameCommand or the Identifier setter: NodeIdentifier is updated at
 * once, the change goes to client and server through UpdateProperty, and completion callbacks
 * clear the busy flag, record errors, or restore OriginalIdentifier on a concurrent-usage fault.
 * Server commands, paste and delete set the busy indicator before they start and clear it on
 * completion, while isbusy and currentBusyState together let the indicator be suspended and
 * resumed. Expand or collapse of a whole subtree runs recursively on a BackgroundWorker held in a
 * field, and cleanup disposes that worker, the children collection and any rename lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.Services;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
// using JaldeMex.ProcessExpert.UIFramework.ServiceHosting; (no such namespace; nothing of it is used)
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels
{
    /// <summary>
    /// Used as base for all View Models used in explorer pane
    /// </summary>
    public abstract class ExplorerTreeItemViewModel : InteractiveViewModelBase, IExplorerTreeItemViewModel
    {
        #region Properties

        public bool CanSort { get; set; }

        #region Constructors

        /// <summary>
        /// Instantiates a new instance of the class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="viewFrame">The view frame.</param>
        protected ExplorerTreeItemViewModel(object model, IViewModel parent, IViewFrame viewFrame)
            : base(model, viewFrame)
        {
            // The explicit cast throws InvalidCastException when parent is a non-null IViewModel
            // that does not implement IExplorerTreeItemViewModel; a null parent is stored as null,
            // which makes this node the top of the upward expansion chain.
            Parent = (IExplorerTreeItemViewModel)parent;
            // Border and background are bound by resource key name; the model-less constructor
            // below sets only the border key, so its background key stays null until a derived
            // class sets it.
            BorderBrushKey = "BxSxExplorerNodexNormal";
            AllowDragDrop = true;

            BackgroundBrushKey = "BxBxExplorerNodexNormal";
            // Renames committed in the view arrive here and are handled by ProcessChangeName,
            // which derived classes may override.
            ChangeNameCommand =
                new RelayCommand<ChangeValueEventArgs>(ProcessChangeName);

            SubscribeToCanvasEvents = false;
            // Items whose model is not IIdentifiable start with a null NodeIdentifier.
            var model1 = model as IIdentifiable;
            // ProcessChangeName sends this name as the property to update; the model-less
            // constructor never sets it, so it stays null there unless a derived class assigns it.
            IdentifierKey = "Identifier";
            if (model1 != null)
            {
                // Seeds the displayed name from the model; OnModelPropertyChanged keeps it in step
                // when the model reports an Identifier change later.
                NodeIdentifier = model1.Identifier;
            }

            CanSort = true;
            CloseButtonEnabled = true;

        }


        /// <summary>
        /// Instantiates a new instance of the class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="viewFrame">The view frame.</param>
        protected ExplorerTreeItemViewModel(IViewModel parent, IViewFrame viewFrame)
            : base(viewFrame)
        {
            // No model is passed here, so NodeIdentifier and IdentifierKey both start null.
            Parent = (IExplorerTreeItemViewModel)parent;
            AllowDragDrop = true;
            BorderBrushKey = "BxSxExplorerNodexNormal";
            ChangeNameCommand =
                new RelayCommand<ChangeValueEventArgs>(ProcessChangeName);
            SubscribeToCanvasEvents = false;
            CanSort = true;
            CloseButtonEnabled = true;
        }

        #endregion

        #region Misc Properties

        /// <summary>
        /// Runs the OnHierarchyLevelChanged hook only when the level actually changes; unlike most
        /// properties here it raises no property-changed notification itself.
        /// </summary>
        public int HierarchyLevel
        {
            get
            {
                return hierarchyLevel;
            }
            set
            {
                if (value != hierarchyLevel)
                {
                    hierarchyLevel = value;
                    OnHierarchyLevelChanged();
                }
            }
        }


        private int hierarchyLevel;
        [RaisePropertyChanged]
        public bool SubscribeToCanvasEvents
        {
            get
            {
                return subscribeToCanvasEvents;
            }
            set
            {
                if (subscribeToCanvasEvents != value)
                {
                    subscribeToCanvasEvents = value;
                    RaiseViewModelPropertyChanged("SubscribeToCanvasEvents");
                }
            }
        }

        private bool subscribeToCanvasEvents;
        /// <summary>
        /// number of child nodes per row. This is used for node arrangement on canvas
        /// </summary>
        public int ChildPerRow
        {
            get;
            set;
        }

        public int RowNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Indicates whether viewmodel has children or not.
        /// </summary>
        public bool HasItems
        {
            get;
            set;
        }


        public bool DisableExpandAll
        {
            get;
            set;
        }
        #endregion

        #region Bound UI Properties

        private string backgroundBrushKey;
        [RaisePropertyChanged]
        public string BackgroundBrushKey
        {
            get
            {
                return backgroundBrushKey;
            }
            set
            {
                if (backgroundBrushKey != value)
                {
                    backgroundBrushKey = value;
                    RaiseViewModelPropertyChanged("BackgroundBrushKey");
                }
            }
        }

        private string borderBrushKey;
        [RaisePropertyChanged]
        public string BorderBrushKey
        {
            get
            {
                return borderBrushKey;
            }
            set
            {
                if (borderBrushKey != value)
                {
                    borderBrushKey = value;
                    RaiseViewModelPropertyChanged("BorderBrushKey");
                }
            }
        }

        private bool enableMultipleItemDragDrop;
        [RaisePropertyChanged]
        public bool EnableMultipleItemDragDrop
        {
            get
            {
                return enableMultipleItemDragDrop;
            }
            set
            {
                if (enableMultipleItemDragDrop != value)
                {
                    enableMultipleItemDragDrop = value;
                    RaiseViewModelPropertyChanged("EnableMultipleItemDragDrop");
                }
            }
        }

        private bool showDropPosition;
        [RaisePropertyChanged]
        public bool ShowDropPosition
        {
            get
            {
                return showDropPosition;
            }
            set
            {
                if (showDropPosition != value)
                {
                    showDropPosition = value;
                    RaiseViewModelPropertyChanged("ShowDropPosition");
                }
            }
        }

        private bool allowOnlyDrop;
        [RaisePropertyChanged]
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
                    RaiseViewModelPropertyChanged("AllowOnlyDrop");
                }
            }
        }

        private bool allowOnlyDrag;
        [RaisePropertyChanged]
        public bool AllowOnlyDrag
        {
            get
            {
                return allowOnlyDrag;
            }
            set
            {
                if (allowOnlyDrag != value)
                {
                    allowOnlyDrag = value;
                    RaiseViewModelPropertyChanged("AllowOnlyDrag");
                }
            }
        }

        private bool closeButtonEnabled;
        [RaisePropertyChanged]
        public bool CloseButtonEnabled
        {
            get
            {
                return closeButtonEnabled;
            }
            set
            {
                if (closeButtonEnabled != value)
                {
                    closeButtonEnabled = value;
                    RaiseViewModelPropertyChanged("CloseButtonEnabled");
                }
            }
        }
        
        private bool allowDragDrop;
        [RaisePropertyChanged]
        public bool AllowDragDrop
        {
            get
            {
                return allowDragDrop;
            }
            set
            {
                if (allowDragDrop != value)
                {
                    allowDragDrop = value;
                    RaiseViewModelPropertyChanged("AllowDragDrop");
                }
            }
        }


        #endregion

        #region Identifier
        /// <summary>
        /// Holds the last rename fault message while ProcessChangeName shows it, and is reset to
        /// null when the invocation completes.
        /// </summary>
        public string NameChangeErrorIdentifier { get; set; }


        public string IdentifierKey { get; protected set; }
        /// <summary>
        /// Gets a value indicating whether Identifier is editable i.e. allowed to change
        /// </summary>
        public bool IsIdentifierEditable
        {
            // Uses only the first element of CanRename, the "may rename" flag; IsEditing checks
            // the second element instead.
            get
            {
                return CanRename().Item1;
            }
        }
        /// <summary>
        /// Unique Identifier of the object being exposed to UI and can be set/reset
        /// </summary>
        public virtual string Identifier
        {
            // Precedence: a root node with a non-blank DomainRootDisplayName shows that name;
            // otherwise, while validation errors exist, the model's own identifier is shown
            // instead of the pending NodeIdentifier, and in the normal case NodeIdentifier is
            // returned.
            get
            {
                if (IsRoot)
                {
                    var name = DomainRootDisplayName();
                    if (!String.IsNullOrWhiteSpace(name))
                    {
                        return name;
                    }
                }
                return HasErrors ? (Model as IIdentifiable).Identifier : NodeIdentifier;
            }
            set
            {

                // Roots are never renamed through this setter, and an untrimmed value equal to the
                // current name is ignored before any work.
                if (IsRoot || NodeIdentifier == value)
                {
                    return;
                }

                string identifier = null;
                if (value != null)
                {
                    identifier = value.Trim();
                }

                if (!HasErrors)
                {

                    // OriginalIdentifier is captured only while there are no errors, so repeated
                    // failing attempts keep the last name that was good rather than a rejected
                    // one.
                    OriginalIdentifier = NodeIdentifier;
                }

                // The value is trimmed before comparing, so " abc " against "abc" only refreshes
                // the bound text and sends no server update. A null NodeIdentifier is compared
                // without throwing.
                if (string.Equals(NodeIdentifier, identifier))
                {
                    // reset back to original 
                    AsyncRaiseViewModelPropertyChanged(10, "Identifier");
                    return;
                }

                // UpdateProperty also manages the busy flag; setting it here makes the node show
                // busy from the moment the new name is applied locally.
                if (!IsBusy)
                {
                    IsBusy = true;
                }

                // The new name is applied optimistically before the server answers, so the tree
                // shows it immediately; the completion callback may roll it back.
                NodeIdentifier = identifier;

                var whenExecuted =
                    this.UpdateProperty(() => Identifier, CommandInvokingEnvironments.ClientAndServer, identifier);


                // On success the Identifier validation errors are cleared and bindings re-read the
                // name.
                whenExecuted.ProceedWith(
                    args =>
                    {
                        RemoveValidationErrors("Identifier");
                        RaiseViewModelPropertyChanged(() => Identifier);
                    });


                // Faults become validation errors under the Identifier key, which makes HasErrors
                // true and switches the getter to the model's identifier.
                whenExecuted.HandleFaults(args =>
                {
                    ValidateObject(args, "Identifier");
                });

                // Only a ConcurrentUsageFault rolls the name back, e.g. renaming "A" to "B" and
                // hitting that fault sets NodeIdentifier to "A" again; other faults or no result
                // leave "B" in place with whatever errors the fault handler recorded.
                whenExecuted.OnInvocationCompleted(() =>
                {
                    IsBusy = false;
                    if (whenExecuted.Result == null || whenExecuted.Result.Fault == null ||
                        whenExecuted.Result.Fault.GetType() != typeof (ConcurrentUsageFault))
                    {
                        return;
                    }

                    RemoveValidationErrors("Identifier");
                    NodeIdentifier = OriginalIdentifier;
                    RaiseViewModelPropertyChanged(() => Identifier);
                });
            }
        }

        /// <summary>
        /// The empty default makes the Identifier getter skip the root branch and fall back to the
        /// normal rules.
        /// </summary>
        protected virtual string DomainRootDisplayName()
        {
            return String.Empty;
        }
        #endregion

        #region Node Style Related Properties

        private bool isRoot;
        /// <summary>
        /// Gets a value indicating whether node is root
        /// </summary>
        [RaisePropertyChanged]
        public bool IsRoot
        {
            get
            {
                return isRoot;
            }
            protected set
            {
                if (isRoot != value)
                {
                    isRoot = value;
                    RaiseViewModelPropertyChanged("IsRoot");
                }
            }
        }

        private bool isexpanded;

        /// <summary>
        /// Gets or sets a value indicating whether node should be expanded
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return isexpanded;
            }
            set
            {
                if (value == isexpanded)
                {
                    return;
                }
                isexpanded = value;
                OnIsExpandedChanged();

                RaiseViewModelPropertyChanged(() => IsExpanded);
            }
        }


        private bool isSelected;
        [RaisePropertyChanged]
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if (isSelected != value)
                {
                    isSelected = value;
                    RaiseViewModelPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// gets or sets the parent of the node
        /// </summary>
        public IExplorerTreeItemViewModel Parent { get; set; }

        /// <summary>
        /// Gets or sets the children of the node
        /// </summary>
        private INotifyCollectionChanged children;

        [RaisePropertyChanged]
        public INotifyCollectionChanged Children
        {
            get
            {
                return children;
            }

            set
            {
                if (children != value)
                {
                    children = value;
                    RaiseViewModelPropertyChanged("Children");
                }
            }
        }

        #endregion
        #endregion

        #region Command
        /// <summary>
        /// Selects and renames node. This method is used when node is created on server with name and uin
        /// </summary>
        /// <param name="item">The item.</param>
        static void SelectAndRenameItem(IExplorerTreeItemViewModel item)
        {
            // The work is queued on the dispatcher rather than run inline; selection is set before
            // RenameItem so the rename applies to the selected node.
            DispatchHelper.DispatcherQueueBackground(() => 
                {
                    item.IsSelected = true;
                    item.RenameItem();   
                });
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is busy.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is busy; otherwise, <c>false</c>.
        /// </value>
        public bool IsBusy
        {
            get
            {
                return isbusy;
            }
            set
            {
                // The early return needs both fields to match. After SuspendBusyIndicator has left
                // isbusy false and currentBusyState true, setting false still goes through, writes
                // both fields as false and raises the notification.
                if (value == isbusy && value == currentBusyState)
                {
                    return;
                }
                isbusy = value;
                currentBusyState = value;
                RaiseViewModelPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Gets or sets the command to be executed to change name of the node.
        /// </summary>
        private RelayCommand<ChangeValueEventArgs> changeNameCommand;

        [RaisePropertyChanged]
        public RelayCommand<ChangeValueEventArgs> ChangeNameCommand
        {
            get
            {
                return changeNameCommand;
            }
            set
            {
                if (changeNameCommand != value)
                {
                    changeNameCommand = value;
                    RaiseViewModelPropertyChanged("ChangeNameCommand");
                }
            }
        }

        /// <summary>
        /// Gets or sets the identifier of the node. This is used to quickly update name of the node.
        /// </summary>
        internal string NodeIdentifier { get; set; }
        /// <summary>
        /// Name held before a pending rename started; the concurrent-usage path restores
        /// NodeIdentifier from it.
        /// </summary>
        internal string OriginalIdentifier { get; set; }

        /// <summary>
        /// Compares the trimmed text of both values, so "Pump " against "Pump" only refreshes the
        /// bound name and sends no update. Otherwise it updates the property named by IdentifierKey
        /// with both the new and old values, shows any fault in a blocking message, and drives
        /// CancelEditing so the view leaves edit mode when the name was not committed.
        /// </summary>
        protected virtual void ProcessChangeName(ChangeValueEventArgs args)
        {
            // Check if the name of the model has not changed. If not then we do not need to update it. Also we can reset Identifier
            if (args.NewValue.ToString().Trim().Equals(args.OldValue.ToString().Trim()))
            {
                RaiseViewModelPropertyChanged(() => Identifier);
                return;
            }

            
            IsBusy = true;

            // The old value is passed along with the new one, unlike the Identifier setter, which
            // sends only the new value.
            var whenExecuted = UpdateProperty(IdentifierKey, CommandInvokingEnvironments.ClientAndServer,
                args.NewValue,
                args.OldValue);

            //Proceed with result and note possible Faults

            whenExecuted.HandleFaults(res =>
            {
                // The fault message is both stored for binding and used as the message body; the
                // caption is built as "old name: rename action text", e.g. "Tank1: " followed by
                // the rename resource string.
                NameChangeErrorIdentifier = res.Fault.Message;

                args.HasError = true;
                RaiseViewModelPropertyChanged(() => NameChangeErrorIdentifier);
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(this,
                    NameChangeErrorIdentifier,
                    string.Format(CultureInfo.InvariantCulture,
                        "{0}: {1}",
                        new object[]
                                                {
                                                    args.OldValue,
                                                    TextResources
                                                        .
                                                        ActionRename
                                                }),
                    IconResourceKey,
                    MessageBoxButton.OK,
                    MessageBoxImage.Hand);
                //Cancel editing since the new name was not committed.

                CancelEditing = true;
            });

            whenExecuted.ProceedWith(
                () =>
                {
                    args.HasError = false;

                });

            // The busy flag and error text are reset whatever the outcome. CancelEditing is set to
            // true only for a ConcurrentUsageFault, which also makes the view re-read Identifier;
            // every other outcome sets it to false.
            whenExecuted.OnInvocationCompleted(() =>
            {
                IsBusy = false;
                NameChangeErrorIdentifier = null;
                RaiseViewModelPropertyChanged(() => NameChangeErrorIdentifier);
                if (whenExecuted.Result == null || whenExecuted.Result.Fault == null ||
                    whenExecuted.Result.Fault.GetType() != typeof (ConcurrentUsageFault))
                {
                    CancelEditing = false;
                    return;
                }
                //Concurrent save of the item. Means the actual update on server has failed. Thus cancel editing to reset back the value
                CancelEditing = true;
                RaiseViewModelPropertyChanged(() => Identifier);
            });
        }

        [SuppressMessage("Microsoft.Design",
           "CA1026:DefaultParametersShouldNotBeUsed",
           Justification = "Reviewed. Suppression is OK here.")]
        [SuppressMessage("Microsoft.Naming",
           "CA1725:ParameterNamesShouldMatchBaseDeclaration",
           Justification = "Supression is OK here")]
        protected override CommandInvocation UpdateProperty(string propertyName, CommandInvokingEnvironments commandInvokingEnvironment, object newPropertyValue, object oldPropertyValue = null)
        {
            // Wraps the base update so every property change sent through this overload shows the
            // node as busy until the invocation completes.
            IsBusy = true;
            var storecomm = base.UpdateProperty(propertyName, commandInvokingEnvironment, newPropertyValue, oldPropertyValue);
            storecomm.OnInvocationCompleted(() =>
            {
                IsBusy = false;
            });
            return storecomm;
        }

        public void CancelRename(string propertyName)
        {
        }
        private bool isEditing;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is editing.
        /// </summary>
        /// <value><c>true</c> if this instance is editing; otherwise, <c>false</c>.</value>
        public bool IsEditing
        {
            get
            {
                return isEditing;
            }
            set
            {
                if (isEditing != value)
                {
                    // Entering edit mode is refused silently when the second element of CanRename
                    // is false; leaving edit mode is never blocked.
                    if (value && !CanRename().Item2)
                    {
                        return;
                    }
                    isEditing = value;

                    if (isEditing)
                    {
                        // The rename lock is taken on entering edit mode and released on leaving
                        // it, so each transition here is paired with one lock command.
                        AcquireLockForRename();
                    }
                    else
                    {
                        ReleaseLockForRename();
                    }
                    RaiseViewModelPropertyChanged("IsEditing");
                }
            }
        }

        private bool cancelEditing;
        /// <summary>
        /// Does not enter in edit mode. It only raises event to notify UI that edit mode is to be left/canceled.
        /// </summary>
        public bool CancelEditing
        {
            get
            {
                return cancelEditing;
            }
            set
            {
                // There is no equality check, so assigning the same value again still raises the
                // notification; ProcessChangeName relies on this to signal the view on each
                // attempt.
                cancelEditing = value ;
                RaiseViewModelPropertyChanged("CancelEditing");
            }
        }

        /// <summary>
        /// Enables name edit mode for node
        /// </summary>
        public virtual void Rename()
        {
            // Goes through the IsEditing setter, so the CanRename check and lock acquisition both
            // apply.
            IsEditing = true;
        }

        private void AcquireLockForRename()
        {
            // Only Entity models are locked; renaming any other model type takes no lock.
            if (Model is Entity)
            {
                Frame.DomainObjectService.ExecuteCommand(new SetViewFrameLock
                    {
                        Target = Model,
                        Purpose = TextResources.ActionRename
                    });
            }
        }


        private void ReleaseLockForRename()
        {
            if (Model is Entity)
            {
                Frame.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock()
                    {
                        Target = Model
                    });
            }
        }

        /// <summary>
        /// Determines whether item can be renamed or not by testing renaming conditions. 
        /// This method can be overridden by derived class to have specific rule when renaming is allowed or not allowed.
        /// </summary>
        /// <returns>
        /// Tuple: item1 = true if item can be renamed; else false.
        /// Tuple: item2 = true if lock was acquired false if lock wasnt acquired may already be present on server
        /// </returns>
        public virtual Tuple<bool, bool> CanRename()
        {
            // Default allows renaming and reports the lock as obtainable; derived classes override
            // this to add their own rules.
            return new Tuple<bool, bool>(true, true);
        }

        /// <summary>
        /// Expanding a node sets its parent's IsExpanded, whose setter calls this hook in turn, so
        /// the whole ancestor chain opens; collapsing does not propagate upward.
        /// </summary>
        public virtual void OnIsExpandedChanged()
        {
            if (isexpanded && Parent != null)
            {
                Parent.IsExpanded = true;
            }
        }

        #endregion

        #region Resource cleanup
        protected override void CleanUpmanagedResources()
        {
            // Drag-drop is turned off before the children are disposed, and only when the
            // collection itself is disposable.
            var disposeableChildren = Children as IDisposable;
            if (disposeableChildren != null)
            {
                AllowDragDrop = false;
                disposeableChildren.Dispose();
            }

            // A node disposed while in edit mode would otherwise keep its server-side rename lock.
            if (IsEditing)
            {
                ReleaseLockForRename();
            }

            if (worker != null)
            {
                worker.Dispose();
            }
            base.CleanUpmanagedResources();
            // Parent and Children are cleared after base cleanup; clearing Children also raises
            // its change notification.
            Parent = null;
            Children = null;
        }
        #endregion

        #region IPaste implementation
        public virtual void BeforePaste()
        {
            IsBusy = true;
        }

        public virtual object GetTargetObject(string system, long key)
        {
            return null;
        }

        public virtual string GetSystemName(long systemKey)
        {
            return string.Empty;
        }

        public virtual void ProcessFault(Result result)
        {
        }

        /// <summary>
        /// Shows busy through BeforePaste, runs the paste command, and on success hands
        /// AfterPasteCompleted the pasted items, with null failed items and the multi-target flag
        /// false; faults go to ProcessFault and the busy flag is cleared on completion.
        /// </summary>
        public virtual void DoPaste(UserCommand pasteCommand, SingleTargetPasteArgs pasteArgs)
        {
            BeforePaste();
            var busyIndicator = Frame.DomainObjectService.ExecuteCommand(pasteCommand);
            busyIndicator.Subscribe(ProcessCommandFeedback);
            busyIndicator.ProceedWith(
                 res =>
                 {
                     AfterPasteCompleted(res, pasteArgs.PasteDataItems.ToList(), null, false);
                 });

            busyIndicator.HandleFaults(ProcessFault);

            busyIndicator.PostInvocationCompleteHandleBusyStatus(() =>
                 {
                     IsBusy = false;

                 }, true);
        }

        public virtual void AfterPasteCompleted(Result pasteResult, List<CopyPasteDataItem> pasteDataItems, List<CopyPasteDataItem> failedDataItem, bool ismultitargetPaste)
        {
        }
        #endregion

        public virtual Tuple<bool, bool> CanPaste()
        {
            // Both elements come from the same check: pasting is possible and allowed only when
            // the model implements IPastable.
            var model = Model is IPastable;
            return new Tuple<bool, bool>(model, model);
        }

        #region Implementation of IDeletable

        public virtual string ConfirmationMessage()
        {
            return String.Empty;
        }

        public virtual string ConfirmationTitle()
        {
            return TextResources.ActionDelete;
        }

        public virtual DeleteConfirmationData CanDelete()
        {
            // The result is visible in both outcomes; only the reason and CanDelete change when
            // the node has children.
            var data = new DeleteConfirmationData
             {
                 CannotDeleteReason = String.Empty,
                 CanDelete = true,
                 IsVisible = true
             };
            if (HasItems)
            {
                data.CannotDeleteReason = TextResources.FolderHasChildren;
                data.CanDelete = false;
                return data;
            }
            return data;
        }

        public IDeletor GetDeletor()
        {
            // The node acts as its own deletor, so derived classes supply the deletion behaviour.
            return this;
        }

        public virtual void Deleted(Type itemType)
        {
        }
        #endregion

        protected virtual void OnHierarchyLevelChanged()
        {
        }

        public bool IsFrameRoot()
        {         
            // Asks the frame owner's owner whether any open frame has this node's model as its
            // content root. The explicit cast throws for a non-null model that is not an Entity.
            return Frame.Owner.Owner.IsOpen(frame=>frame.Content.FrameContentRoot == (Entity)Model);
        }

        #region Helper methods
        /// <summary>
        /// Executes command on the server and automatically manages the busy status.
        /// </summary>
        /// <param name="userCommand">Command to be executed on the server</param>
        /// <returns></returns>
        public override CommandInvocation ExecuteServerCommand(UserCommand userCommand)
        {
            // Each ExecuteServerCommand overload wraps the base call the same way: busy is set
            // before sending and cleared when the invocation completes.
            IsBusy = true;
            var executionResult = base.ExecuteServerCommand(userCommand);
            executionResult.OnInvocationCompleted(() =>
            {
                IsBusy = false;
            });
            return executionResult;
        }


        /// <summary>
        /// Executes command on the server and automatically manages the busy status.
        /// <para/>
        /// Invokes the specified callback when command invocation is completed
        /// </summary>
        /// <param name="userCommand">Command to be executed on the server</param>
        /// <param name="proceedWithCallback">Callback to process after success</param>
        /// <returns></returns>
        public override CommandInvocation ExecuteServerCommand(UserCommand userCommand, Action proceedWithCallback)
        {
            IsBusy = true;
            var executionResult = base.ExecuteServerCommand(userCommand, proceedWithCallback);
            executionResult.OnInvocationCompleted(() =>
            {
                IsBusy = false;
            });           
            return executionResult;
        }


        public override CommandInvocation ExecuteServerCommand(UserCommand userCommand, Action<Result> proceedWithResultCallback)
        {
            IsBusy = true;
            var executionResult = base.ExecuteServerCommand(userCommand, proceedWithResultCallback);
            executionResult.OnInvocationCompleted(() =>
            {
                IsBusy = false;
            });           
            return executionResult;
        }

        public CommandInvocation CreateChildExplorerItem(UserCommand createCommand)
        {
            // On success the parent expands and then looks for the new child. The result is read
            // dynamically, so its Result member must be an Entity for the call to
            // FindAndSelectCreatedItem to bind at runtime.
            Action<Result> fireAndForget = res =>
            {
                IsExpanded = true;
                FindAndSelectCreatedItem(((dynamic)res).Result);
            };

            return ExecuteServerCommand(createCommand, fireAndForget);
        }

        public CommandInvocation CreateChildExplorerItem(UserCommand createCommand, bool isLazy)
        {
            // This overload only expands the parent; it neither selects nor starts renaming the
            // created item.
            Action<Result> fireAndForget = res =>
            {
                IsExpanded = true;
            };

            return ExecuteServerCommand(createCommand, fireAndForget);
        }


        /// <summary>
        /// Matches the created entity against existing children by Key. When no child matches yet,
        /// it waits for the next Children change and selects the first new explorer item in it; the
        /// handler unsubscribes after that single change, whether or not it found an item.
        /// </summary>
        private void FindAndSelectCreatedItem(Entity createdItem)
        {
            if (Model == null || Children == null)
            {
                return;
            }
            var item = FindItemViewModel(createdItem);
            if (item != null)
            {
                SelectAndRenameItem(item);
                return;
            }

            //kind of hack
            //When new item is created we dont get notification of children have been changed.
            //We are obliged to listen to Children collection changed event to find and select the newly added item
            NotifyCollectionChangedEventHandler handler = null;
            handler = (sender, args) =>
            {
                item = args.NewItems == null ? null : args.NewItems.OfType<IExplorerTreeItemViewModel>().FirstOrDefault();
                if (item != null)
                {
                    SelectAndRenameItem(item);
                }
                (Children).CollectionChanged -= handler;
            };
            (Children).CollectionChanged += handler;
        }

        /// <summary>
        /// Children is enumerated dynamically, so each element must expose a Model member; children
        /// whose model is not an Entity are skipped and the first Key match is returned, or null.
        /// </summary>
        private IExplorerTreeItemViewModel FindItemViewModel(Entity modelItem)
        {
            dynamic children = Children;
            IExplorerTreeItemViewModel item = null;
            if (children != null)
            {
                foreach (var childviewmodel in children)
                {
                    var child = childviewmodel.Model as Entity;
                    if (child == null || child.Key != modelItem.Key)
                    {
                        continue;
                    }
                    item = childviewmodel;
                    break;
                }
            }
            return item;
        }

        /// <summary>
        /// Expand all hierarchy items.
        /// </summary>
        public void ExpandAllHierarchyItems()
        {
            // Both expand and collapse run on a background worker, and the busy flag stays on
            // until the worker completes.
            ChangeIsExpandedState(true);
        }

        /// <summary>
        /// Collapse all hierarchy items.
        /// </summary>
        public void CollapseAllHierarchyItems()
        {
            ChangeIsExpandedState(false);
        }

        public void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            // Raised when the worker finishes, and the only place that clears the busy flag set by
            // ChangeIsExpandedState.
            IsBusy = false;


        }
        private void ChangeIsExpandedState(bool isexpand)
        {
            IsBusy = true;
            // A new worker is created on each call and replaces the field, which cleanup disposes.
            worker = new BackgroundWorker();
            worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
            // DoWork runs on a thread-pool thread, so the recursive IsExpanded assignments and
            // their notifications happen off the calling thread.
            worker.DoWork += (sender, args) => ChangeExpandedState(isexpand);
            worker.RunWorkerAsync();
        }
        /// <summary>
        /// Depth-first: each node is set before its children. Only children that derive from this
        /// class are visited, and expanding a child bubbles up to its already expanded parent,
        /// where the setter returns at once.
        /// </summary>
        private void ChangeExpandedState(bool isexpand)
        {
            IsExpanded = isexpand;
            if (Children != null)
            {
                foreach (var child in ((IEnumerable)Children).OfType<ExplorerTreeItemViewModel>())
                {
                    child.ChangeExpandedState(isexpand);
                }
            }
        }

        #endregion
        private BackgroundWorker worker;

        #region IDrag Implementation
        /// <summary>
        /// Override to provide your own data for this drag.
        /// </summary>
        /// <param name="dragDropInformation">The drop information.</param>
        /// <returns>
        /// The data that should be added to the drag event.
        /// </returns>
        public virtual IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // The payload is this view model itself, wrapped in a data object for the drag.
            return new DataObject(this); ;
        }
        #endregion

        #region Delete method
        /// <summary>
        /// Invoked when the user deletes an item.
        /// </summary>
        /// <param name="deleteCommand">Command that should be executed when delete pass confirmation</param>
        public void Delete(IList<IDeletable> itemsToDelete, UserCommand deleteCommand)
        {
            // Only items that implement IBusyIndicator are marked busy; the same list is used
            // later to clear the flag, so each item marked here is unmarked on completion.
            var busyItems = itemsToDelete.OfType<IBusyIndicator>().ToList();
            foreach (var item in busyItems)
            {
                item.IsBusy = true;
            }
            var stor = Frame.DomainObjectService.ExecuteCommand(deleteCommand);
            stor.ProceedWith(res =>
            {
                var result = res as ResultObject<ResultSummary>;

                // A message is shown only when the result is a ResultObject of ResultSummary with
                // non-empty text. For one item the caption is that item's ConfirmationTitle, for
                // several the generic delete text; the warning icon is used when
                // CompletedWithWarnings is set, otherwise the error icon.
                if (result != null && !String.IsNullOrEmpty(result.Result.Message))
                {
                    MessageBoxImage icon;

                    var title = itemsToDelete.Count > 1 ?
                        TextResources.ActionDelete :
                        itemsToDelete[0].ConfirmationTitle();

                    if (result.Result.CompletedWithWarnings)
                    {
                        icon = MessageBoxImage.Warning;
                    }
                    else
                    {
                        icon = MessageBoxImage.Error;

                    }

                    // The first item must implement IViewModel, since its frame hosts the message
                    // and supplies the icon key.
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(((IViewModel)itemsToDelete[0]).Frame,
                                                      result.Result.Message,
                                                      title,
                                                      ((IViewModel)itemsToDelete[0]).Frame.IconResourceKey,
                                                      MessageBoxButton.OK, icon);

                }
            });

            stor.PostInvocationCompleteHandleBusyStatus(() =>
            {
                foreach (var item in busyItems)
                {
                    item.IsBusy = false;
                }
            }, false);

            stor.HandleFaults(HandleFault);
        }
        #endregion
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The property name is taken from this view model's Identifier property, so a model
            // notification named "Identifier" resyncs NodeIdentifier and overwrites any pending
            // local name.
            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => Identifier))
            {
                var model1 = Model as IIdentifiable;
                if (model1 != null)
                {
                    NodeIdentifier = model1.Identifier;
                }
            }
            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// Suspends the busy indicator by setting the irs state to false but recording the previous busy state
        /// </summary>
        public void SuspendBusyIndicator()
        {
            // Records the real busy state and shows not-busy without changing that record. For
            // example, busy true, then suspend, displays false while currentBusyState stays true.
            currentBusyState = IsBusy;
            isbusy = false;
            RaiseViewModelPropertyChanged(()=>IsBusy);
        }

        /// <summary>
        /// Resumes the busy indicator to its last state.
        /// </summary>
        public void ResumeBusyIndicator()
        {
            // Going through the setter restores the state: with isbusy false and currentBusyState
            // true, assigning true differs from isbusy, so both fields become true and the
            // notification is raised.
            IsBusy = currentBusyState;
        }
       
        #region Busy Indicator
        /// <summary>
        /// Busy state recorded by SuspendBusyIndicator; the IsBusy setter also writes it so the two
        /// fields agree after any normal assignment.
        /// </summary>
        private bool currentBusyState;
        private bool isbusy;
        #endregion
    }
}
