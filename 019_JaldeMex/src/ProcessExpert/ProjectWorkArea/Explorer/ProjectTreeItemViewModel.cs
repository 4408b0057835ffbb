using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using IDeletable = JaldeMex.ProcessExpert.ClientEssentials.UIFramework.IDeletable;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.Source.FoundationEssentials.FaultContracts;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    /// <summary>
    /// The Project Tree Item View Model
    /// </summary>
    /// <exclude/>
    public class ProjectTreeItemViewModel : InteractiveViewModelBase, ITreeListViewItemViewModel, IRenamable, IBusyIndicator,
		IDeletable, IDeletor, IExpandable, IUiPropertyDisplayer
    {
        private bool isLockAcquiredForRename;

        /// <summary>
        /// Gets or sets to determine whether to render properties ot the right side of the folder icon
        /// </summary>
        public virtual bool IsShowingProperties { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether properties are visible.
        /// Show properties button will be hidden if this flag is false.
        /// </summary>
        public bool IsPropertiesVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [enable alphabetical sort] flag.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [enable alphabetical sort]; otherwise, <c>false</c>.
        /// </value>
        public bool CanSort { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether current tree item view model is a safety control project tree item view model.
        /// </summary>
        /// <value>
        /// <c>true</c> if current tree item view model is a safety control project tree item view model.; otherwise, <c>false</c>.
        /// </value>
        public bool IsSafetyControlProjectTreeItemViewModel { get; set; }

        private int hierarchyLevel;
        private bool cancelEditing;
        private bool isEditing;
        private bool isRenameInProgress;
        /// <summary>
        /// This flag is static, so it is shared by every tree item. It is set once a created item
        /// has been selected and put into rename mode, and cleared when editing ends on any item
        /// while no identifier update is pending.
        /// </summary>
        private static bool renameOnCreate;
        private bool isIdentifierChanging;
        private bool subscribeToCanvasEvents;
        private string backgroundBrushKey;
        private string borderBrushKey;
        private bool enableMultipleItemDragDrop;
        private bool showDropPosition;
        private bool allowOnlyDrop;
        private bool allowOnlyDrag;
        private bool allowDragDrop;
        private string projectNodeToolTip;
        private bool isexpanded;
        private bool currentBusyState;
        private bool isbusy;
        private bool isRoot;
        private bool isSelected;
        private SuspendableObservableCollection<ITreeListViewItemViewModel> children;
        private RelayCommand<ChangeValueEventArgs> changeNameCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectTreeItemViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="viewFrame">The view frame.</param>
        protected ProjectTreeItemViewModel(object model, ITreeListViewItemViewModel parent, IViewFrame viewFrame)
            : base(model, viewFrame)
        {
            Parent = parent;
            BorderBrushKey = "BxSxExplorerNodexNormal";
            AllowDragDrop = true;
            BackgroundBrushKey = "BxBxExplorerNodexNormal";
            ChangeNameCommand = new RelayCommand<ChangeValueEventArgs>(ProcessChangeName);
            SubscribeToCanvasEvents = false;

            var identifiableModel = model as IIdentifiable;
            // IdentifierKey is set only by this constructor. The other constructor leaves it
            // unset, and ProcessChangeName passes it as the property name.
            IdentifierKey = "Identifier";
            if (identifiableModel != null)
            {
                // The displayed name is seeded from the model. Without an IIdentifiable model,
                // NodeIdentifier stays null, and the Identifier setter then throws when it calls
                // Equals.
                NodeIdentifier = identifiableModel.Identifier;
            }

            Children = new SuspendableObservableCollection<ITreeListViewItemViewModel>();
            CanSort = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectTreeItemViewModel" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="viewFrame">Frame</param>
        protected ProjectTreeItemViewModel(IViewModel parent, IViewFrame viewFrame)
            : base(viewFrame)
        {
            // The cast throws if the parent is not a tree item view model. A null parent is
            // allowed.
            Parent = (ITreeListViewItemViewModel)parent;
            AllowDragDrop = true;
            BorderBrushKey = "BxSxExplorerNodexNormal";
            ChangeNameCommand = new RelayCommand<ChangeValueEventArgs>(ProcessChangeName);

            SubscribeToCanvasEvents = false;
            CanSort = true;
            Children = new SuspendableObservableCollection<ITreeListViewItemViewModel>();
        }

        /// <summary>
        /// Gets or sets a hierarchy level in which context this ITreeItemViewModel is currently instantiated. Note, that context may be different for different tree views that might host
        ///             particular view model instance (e.g. navigation tree within modification rule editor vs. main navigation explorer)
        /// </summary>
        /// <value>
        /// The hierarchy level.
        /// </value>
        public int HierarchyLevel
        {
            get
            {
                return hierarchyLevel;
            }

            set
            {
                // OnHierarchyLevelChanged runs only on an actual change of level.
                if (value != hierarchyLevel)
                {
                    hierarchyLevel = value;
                    OnHierarchyLevelChanged();
                }
            }
        }

        /// <summary>
        /// Used to reather subscribe to canvas events (means "sender is ProjectExplorerTreeviewItem") or not (then it is ProjectExplorerViewModel).
        /// </summary>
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

        /// <summary>
        /// Gets or sets the number of child in a single row.
        /// </summary>
        /// <value>
        /// The child per row.
        /// </value>
        public int ChildPerRow { get; set; }

        /// <summary>
        /// Gets the number of child in a single row.
        /// </summary>
        /// <value>
        /// The child per row.
        /// </value>
        public int RowNumber { get; set; }

        /// <summary>
        /// Gets the bool value to check whether Collection contains child view model
        /// </summary>
        /// <value>
        /// The has items.
        /// </value>
        public bool HasItems { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [disable expand all].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [disable expand all]; otherwise, <c>false</c>.
        /// </value>
        public bool DisableExpandAll { get; set; }

        [RaisePropertyChanged]
        public string BackgroundBrushKey
        {
            get
            {
                return backgroundBrushKey;
            }

            set
            {
                if (backgroundBrushKey == value)
                    return;

                backgroundBrushKey = value;
                RaiseViewModelPropertyChanged("BackgroundBrushKey");
            }
        }

        [RaisePropertyChanged]
        public string BorderBrushKey
        {
            get
            {
                return borderBrushKey;
            }

            set
            {
                if (borderBrushKey == value)
                    return;

                borderBrushKey = value;
                RaiseViewModelPropertyChanged("BorderBrushKey");
            }
        }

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

        /// <summary>
        /// Determines whether on this TreeViewItemViewModel allow dragging elements (if true, AllowDragDrop must be true) and allow only dropping elements (if true, AllowOnlyDrop must be true)
        /// </summary>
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

        /// <summary>
        /// Determines whether on this TreeViewItemViewModel allow dragging elements (if true, AllowDragDrop must be true) and allow only dropping elements (if true, AllowOnlyDrop must be true)
        /// </summary>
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

        /// <summary>
        /// Gets or sets a value indicating error when newName entered is an existing name.
        /// </summary>
        public string NameChangeErrorIdentifier { get; set; }

        /// <summary>
        /// Gets the identifier key.
        /// </summary>
        /// <exclude/>
        public string IdentifierKey
        {
            get;

            protected set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is identifier editable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is identifier editable; otherwise, <c>false</c>.
        /// </value>
        public bool IsIdentifierEditable
        {
            get
            {
                return CanRename().Item1;
            }
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        public virtual string Identifier
        {
            get
            {
                // Only root may have 'DomainRootDisplayName' overridden and visually
                // substituted with it. Children should always seed with IIdentifiable.Identifier.
                if (this.IsRoot)
                {
                    // An empty or whitespace display name falls back to NodeIdentifier, so the
                    // base class, which returns an empty string, always shows the identifier.
                    var temp = this.DomainRootDisplayName();
                    if (!string.IsNullOrWhiteSpace(temp))
                    {
                        return temp;
                    }
                }

                return this.NodeIdentifier;
            }

            // The root is never renamed through this setter; it only shows a display name. Setting
            // the current NodeIdentifier again is also ignored.
            set
            {
                if (!this.IsRoot && this.NodeIdentifier != value)
                {
                    bool isBusyOnRename = false;
                    // The name is trimmed before comparing and sending, so "Pump " and "Pump" are
                    // treated as the same name.
                    var newIdentifier = value != null ? value.Trim() : null;
                    // OriginalIdentifier is refreshed only while there are no validation errors.
                    // After a failed attempt it keeps the last accepted name, so a concurrency
                    // rollback returns to that name and not to the rejected text.
                    if (!this.HasErrors)
                    {
                        this.OriginalIdentifier = this.NodeIdentifier;
                    }

                    // The untrimmed value differed but the trimmed one matches. The update
                    // notification is raised asynchronously so the editor text snaps back to the
                    // stored name without a server call.
                    if (this.NodeIdentifier.Equals(newIdentifier))
                    {
                        this.AsyncRaiseViewModelPropertyChanged(10, "Identifier");
                        return;
                    }

                    // The busy flag is cleared on completion only if this rename set it, so an
                    // outer busy state owned by another operation is left alone.
                    if (!this.IsBusy)
                    {
                        this.IsBusy = true;
                        isBusyOnRename = true;
                    }

                    // NodeIdentifier is updated optimistically before the server replies, so the
                    // view shows the new name at once. Faults then report through validation, and
                    // a concurrency fault restores OriginalIdentifier.
                    this.NodeIdentifier = newIdentifier;
                    var invocation = this.UpdateProperty(() => this.Identifier, CommandInvokingEnvironments.NavigationExplorer, newIdentifier);
                    // Marked after the update call is issued. Both the IsEditing setter and
                    // ReleaseLockForRename read this flag, so the rename lock is not released
                    // while the update is still pending.
                    this.isIdentifierChanging = true;
                    invocation.ProceedWith(args =>
                    {
                        this.RemoveValidationErrors("Identifier");
                        this.RaiseViewModelPropertyChanged(() => this.Identifier);
                        this.IsEditing = false;
                        this.isRenameInProgress = false;
                    });

                    invocation.HandleFaults(args =>
                    {
                        this.ValidateObject(args, "Identifier");
                        if (this.isRenameInProgress)
                        {
                            // On a failure during an interactive rename, the editor is reopened so
                            // the user can correct the name shown with its validation error.
                            this.IsEditing = true;
                        }
                    });

                    invocation.OnInvocationCompleted(() =>
                    {
                        this.isIdentifierChanging = false;
                        // With a concurrency fault the local name is rolled back and the lock is
                        // not released here. In every other outcome, success or another fault, the
                        // rename lock is released.
                        if (invocation.Result != null && invocation.Result.Fault != null && invocation.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                        {
                            this.RemoveValidationErrors("Identifier");
                            this.NodeIdentifier = this.OriginalIdentifier;
                            this.RaiseViewModelPropertyChanged(() => this.Identifier);
                        }
                        else
                        {
                            this.ReleaseLockForRename();
                        }

                        if (isBusyOnRename)
                        {
                            this.IsBusy = false;
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Gets or sets the project node tool tip.
        /// </summary>
        /// <value>
        /// The project node tool tip.
        /// </value>
        [RaisePropertyChanged]
        public string ProjectNodeToolTip
        {
            get
            {
                return this.projectNodeToolTip;
            }

            set
            {
                if (this.projectNodeToolTip == value)
                    return;

                this.projectNodeToolTip = value;
                this.RaiseViewModelPropertyChanged("ProjectNodeToolTip");
            }
        }

        /// <summary>
        /// Returns an application specific root node representation model. If the
        /// application overridding this method does not provide any value
        /// a default name is used instead, identifier of the model's root entity.
        /// </summary>
        /// <returns>
        /// Name that is to be used when displaying summary description of a domain
        /// </returns>
        protected virtual string DomainRootDisplayName()
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this item is root item.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsRoot
        {
            get
            {
                return this.isRoot;
            }

            protected set
            {
                if (value != this.isRoot)
                {
                    this.isRoot = value;
                    this.RaiseViewModelPropertyChanged("IsRoot");
                }
            }
        }

        /// <summary>
        /// Gets or sets the is expanded property
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return this.isexpanded;
            }

            set
            {
                // Returns early on an unchanged value, which also stops the upward expansion
                // through parents at the first node that is already expanded.
                if (value == this.isexpanded)
                {
                    return;
                }

                this.isexpanded = value;
                this.OnIsExpandedChanged();
                this.RaiseViewModelPropertyChanged(() => this.IsExpanded);
            }
        }

        /// <summary>
        /// To see if this node is selected or not.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                if (this.isSelected != value)
                {
                    this.isSelected = value;
                    this.RaiseViewModelPropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Parent
        /// </summary>
        /// <exclude />
        public ITreeListViewItemViewModel Parent { get; set; }

        /// <summary>
        /// Gets or sets children collection
        /// </summary>
        /// <exclude />
        [RaisePropertyChanged]
        public SuspendableObservableCollection<ITreeListViewItemViewModel> Children
        {
            get
            {
                return this.children;
            }

            set
            {
                if (this.children != value)
                {
                    this.children = value;
                    this.RaiseViewModelPropertyChanged("Children");
                }
            }
        }

        private static void SelectAndRenameItem(ITreeListViewItemViewModel item)
        {
            ((IExpandable)item).IsExpanded = true;
            // Queued at background priority so selection and rename run after the view has had a
            // chance to realize the newly added item.
            DispatchHelper.DispatcherQueueBackground(() =>
            {
                item.IsSelected = true;
                ((IRenamable)item).RenameItem();

                //Renaming is set only after a item is created and reated item is brought into view.
                //This rename flag will be used to restrict rename in other scanerios.
                renameOnCreate = true;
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
                // Busy is tracked in two fields. isbusy is what the view sees, and
                // currentBusyState is the value to restore after SuspendBusyIndicator. The
                // notification is raised when either one differs, so setting true again after a
                // suspend still re-raises IsBusy even though isbusy already matches.
                if (value != isbusy || value != currentBusyState)
                {
                    isbusy = value;
                    currentBusyState = value;
                    this.RaiseViewModelPropertyChanged("IsBusy");
                }
            }
        }

        /// <summary>
        /// Gets the instances of all the commands that are owned by particular view model
        /// </summary>
        public override IEnumerable<ICommand> Commands
        {
            get
            {
                // When the frame content is the project explorer, every node exposes the
                // explorer's commands instead of its own.
                var projectExplorerViewModel = this.Frame.Content as ProjectExplorerViewModel;
                if (projectExplorerViewModel != null)
                {
                    return projectExplorerViewModel.Commands;
                }

                return base.Commands;
            }
        }

        /// <summary>
        /// Gets or sets the change name command.
        /// </summary>
        /// <value>
        /// The change name command.
        /// </value>
        [RaisePropertyChanged]
        public RelayCommand<ChangeValueEventArgs> ChangeNameCommand
        {
            get
            {
                return this.changeNameCommand;
            }

            set
            {
                if (this.changeNameCommand != value)
                {
                    this.changeNameCommand = value;
                    this.RaiseViewModelPropertyChanged("ChangeNameCommand");
                }
            }
        }

        /// <summary>
        /// Gets or sets the node identifier.
        /// </summary>
        internal string NodeIdentifier { get; set; }

        /// <summary>
        /// Gets or sets the original identifier.
        /// </summary>
        internal string OriginalIdentifier { get; set; }

        /// <summary>
        /// Processes the change name.
        /// </summary>
        /// <param name="args">Changed value event args</param>
        protected virtual void ProcessChangeName(ChangeValueEventArgs args)
        {
            // Fix for FDT00402971 - the swFDT00391389 fix caused us to coerce the name during rename.  This caused an error, because the name was coerced, but not saved
            if (args.NewValue.ToString().Trim().Equals(args.OldValue.ToString().Trim()))
            {
                this.RaiseViewModelPropertyChanged(() => this.Identifier);
                return;
            }

            // UpdateProperty also sets busy and clears it on completion, and the completion
            // callback below clears it too. Busy is therefore false once the invocation finishes.
            this.IsBusy = true;
            var myCommandInvocation = this.UpdateProperty(this.IdentifierKey, CommandInvokingEnvironments.NavigationExplorer, args.NewValue, args.OldValue);
            myCommandInvocation.HandleFaults(res =>
            {
                this.NameChangeErrorIdentifier = res.Fault.Message;
                args.HasError = true;
                this.RaiseViewModelPropertyChanged<string>(() => this.NameChangeErrorIdentifier);
                // The error box is titled "old name: rename action", for example "Tank1: Rename",
                // and blocks all input until it is acknowledged.
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, this.NameChangeErrorIdentifier, string.Format(CultureInfo.InvariantCulture, "{0}: {1}", args.OldValue, TextResources.ActionRename), this.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                this.CancelEditing = true;
            });

            myCommandInvocation.ProceedWith(() =>
                {
                    args.HasError = false;
                });

            myCommandInvocation.OnInvocationCompleted(() =>
            {
                this.IsBusy = false;
                this.NameChangeErrorIdentifier = null;
                this.RaiseViewModelPropertyChanged<string>(() => this.NameChangeErrorIdentifier);
                // On a concurrency fault the edit is cancelled and the identifier re-raised so the
                // old name shows. For any other outcome, CancelEditing is reset to false.
                if (myCommandInvocation.Result != null && myCommandInvocation.Result.Fault != null && myCommandInvocation.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                {
                    this.CancelEditing = true;
                    this.RaiseViewModelPropertyChanged<string>(() => this.Identifier);
                }
                else
                {
                    this.CancelEditing = false;
                }
            });
        }

        /// <summary>
        /// Updates the property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="commandInvokingEnvironment">The command invoking environment.</param>
        /// <param name="newPropertyValue">The new property value.</param>
        /// <param name="oldPropertyValue">The old property value.</param>
        /// <returns>
        /// Command Invocation
        /// </returns>
        [SuppressMessage(
          "Microsoft.Design",
          "CA1026:DefaultParametersShouldNotBeUsed",
          Justification = "Reviewed. Suppression is OK here.")]
        [SuppressMessage(
          "Microsoft.Naming",
          "CA1725:ParameterNamesShouldMatchBaseDeclaration",
          Justification = "Supression is OK here")]
        protected override CommandInvocation UpdateProperty(string propertyName, CommandInvokingEnvironments commandInvokingEnvironment, object newPropertyValue, object oldPropertyValue = null)
        {
            // Every property update marks this node busy until the invocation completes, whatever
            // its result. CanRename and CanDelete read that state.
            this.IsBusy = true;
            CommandInvocation commandInvocation = base.UpdateProperty(propertyName, commandInvokingEnvironment, newPropertyValue, oldPropertyValue);
            commandInvocation.OnInvocationCompleted(() =>
            {
                this.IsBusy = false;
            });

            return commandInvocation;
        }

        /// <summary>
        /// Cancel Rename
        /// </summary>
        /// <param name="propertyName">property for which rename is being done
        /// </param>
        public void CancelRename(string propertyName)
        {
            // right now only identifier supported. Other features can be used when required.
            if (propertyName == "Identifier")
            {
                // Only the "Identifier" property is handled. The displayed name is reset from the
                // model, not from OriginalIdentifier, and any validation error for it is dropped.
                var model = this.Model as IIdentifiable;
                if (model != null)
                {
                    this.NodeIdentifier = model.Identifier;
                    this.RemoveValidationErrors(propertyName);
                    this.isRenameInProgress = false;
                    this.RaiseViewModelPropertyChanged(() => this.Identifier);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is editing.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is editing; otherwise, <c>false</c>.
        /// </value>
        public bool IsEditing
        {
            get
            {
                return this.isEditing;
            }

            set
            {
                if (this.isEditing != value)
                {
                    // CanRename().Item2 decides whether editing may begin. Item1, which feeds
                    // IsIdentifierEditable, is not consulted here. Turning editing off is never
                    // blocked.
                    if (value && !this.CanRename().Item2)
                    {
                        return;
                    }

                    this.isEditing = value;

                    if (this.isEditing == true)
                    {
                        // Entering edit mode takes a server lock on the model, and leaving it
                        // releases that lock. Any path that flips IsEditing therefore has lock
                        // side effects.
                        this.AcquireLockForRename();
                    }
                    else
                    {
                        this.ReleaseLockForRename();
                        // This only resets the created-item rename state when no identifier update
                        // is pending. Otherwise the pending update's callbacks still rely on
                        // isRenameInProgress.
                        if (renameOnCreate && !this.isIdentifierChanging)
                        {
                            this.isRenameInProgress = false;
                            renameOnCreate = false;
                        }
                    }

                    this.RaiseViewModelPropertyChanged("IsEditing");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [cancel editing].
        /// </summary>
        /// <value>
        /// <c>true</c> if [cancel editing]; otherwise, <c>false</c>.
        /// </value>
        public bool CancelEditing
        {
            get
            {
                return this.cancelEditing;
            }

            set
            {
                // This is always assigned and raised, even when the value is unchanged, so the
                // view sees every cancel request.
                this.cancelEditing = value;
                this.RaiseViewModelPropertyChanged("CancelEditing");
            }
        }

        /// <inheritdoc/>
        public virtual bool CanShowProperties()
        {
            return false;
        }

        /// <inheritdoc/>
        public virtual void ShowProperties()
        {
        }

        /// <summary>
        /// Initiates the rename process.
        /// </summary>
        public virtual void Rename()
        {
            // IsEditing is set before the progress flag. If CanRename refuses editing,
            // isRenameInProgress still becomes true.
            this.IsEditing = true;
            this.isRenameInProgress = true;
        }

        /// <summary>
        /// Acquires a lock for renaming the element.
        /// </summary>
        private void AcquireLockForRename()
        {
            var entity = this.Model as Entity;
            if (entity != null)
            {
                var lockableEntity = entity as ILockableEntity;
                if (lockableEntity != null)
                {
                    // No lock is requested when the entity already shows a lock. The acquired flag
                    // is then left as it was, so release depends on an earlier acquisition.
                    if (!lockableEntity.ShowLock)
                    {
                        this.Frame.DomainObjectService.ExecuteCommand(
                                new SetViewFrameLock
                                {
                                    Target = this.Model,
                                    Purpose = TextResources.ActionRename,
                                    IsLockIconRequired = true
                                });

                        this.isLockAcquiredForRename = true;
                    }
                }
            }
        }

        /// <summary>
        /// Releases the lock for rename.
        /// </summary>
        private void ReleaseLockForRename()
        {
            // A lock is released only for entities, only when this item acquired one, and never
            // while an identifier update is pending; the update's completion callback releases it
            // instead.
            if (this.Model is Entity && this.isIdentifierChanging == false && this.isLockAcquiredForRename == true)
            {
                this.Frame.DomainObjectService.ExecuteCommand(
                        new ReleaseViewFrameLock
                        {
                            Target = this.Model
                        });
            }
        }

        /// <summary>
        /// Determines whether renaming for current project is allowed or not
        /// </summary>
        /// <returns>
        /// true if renaming is allowed else false
        /// </returns>
        public virtual Tuple<bool, bool> CanRename()
        {
            // Item1 means the name is editable and Item2 means editing may begin. A busy node that
            // is not already editing reports (false, true): it cannot edit its identifier, but may
            // still enter edit mode.
            if (this.IsBusy && this.IsEditing == false)
            {
                return new Tuple<bool, bool>(false, true);
            }

            return new Tuple<bool, bool>(true, true);
        }

        /// <summary>
        /// Invoked when IsExpanded changes.
        /// </summary>
        public virtual void OnIsExpandedChanged()
        {
            // Expanding a node also expands its parent. Each parent runs the same handler, so the
            // whole ancestor chain opens. Collapsing does not affect ancestors.
            if (this.isexpanded && this.Parent != null)
            {
                ((IExpandable)this.Parent).IsExpanded = true;
            }
        }

        /// <summary>
        /// To clean up the managed objects.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Drag and drop is turned off before the children collection is disposed, so no drag
            // or drop can start on a node whose children are being torn down.
            IDisposable item = this.Children as IDisposable;
            if (item != null)
            {
                this.AllowDragDrop = false;

                item.Dispose();
            }

            // An item disposed while editing gives back its rename lock, subject to the same
            // conditions as ReleaseLockForRename.
            if (this.IsEditing)
            {
                this.ReleaseLockForRename();
            }

            base.CleanUpmanagedResources();
            // Parent and Children are nulled after base cleanup. Methods that read Children
            // afterwards must tolerate null, as FindAndSelectCreatedItem and ChangeExpandedState
            // do.
            this.Parent = null;
            this.Children = null;
        }

        /// <summary>
        /// Gets the target object represented by a particular entity;
        /// </summary>
        /// <returns>
        /// Returns a particular entity representation of the target object
        /// </returns>
        public virtual object GetTargetObject(string system, long key)
        {
            return null;
        }

        /// <summary>
        /// Gets the name of a system.
        /// </summary>
        /// <param name="systemKey">long value indicating Hardware/Communication</param>
        /// <returns>
        /// Entity name to be displayed corresponding to the system key.
        /// </returns>
        public virtual string GetSystemName(long systemKey)
        {
            return string.Empty;
        }

        /// <summary>
        /// Show any Faults occurred in the Server Side on the UI
        /// </summary>
        /// <param name="result">The result</param>
        public virtual void ProcessFault(Result result)
        {
        }

        /// <summary>
        /// Gets the confirmation message.
        /// </summary>
        /// <returns>Confirmation message</returns>
        public virtual string ConfirmationMessage()
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the confirmation title.
        /// </summary>
        /// <returns>Title to be displayed when prompting user for deletion</returns>
        public virtual string ConfirmationTitle()
        {
            return TextResources.ActionDelete;
        }

        /// <summary>
        /// Check if an individual item can be deleted or not. Returns permissions given as input to check permissions, icon attachment,
        /// Fault message string; information (regarding ability to delete or not and reason for not being able
        /// to delete.
        /// </summary>
        /// <returns>Delete confirmation data for current tree item view model</returns>
        public virtual DeleteConfirmationData CanDelete()
        {
            // A busy node cannot be deleted, and no reason text is given. A node with HasItems
            // cannot be deleted either, and the reason says it has children. HasItems is a plain
            // flag set from outside, not derived from Children.
            if (IsBusy)
            {
                return new DeleteConfirmationData { CannotDeleteReason = string.Empty, CanDelete = false, IsVisible = true };
            }

            var canDeleteDataItem = new DeleteConfirmationData { CannotDeleteReason = string.Empty, CanDelete = true, IsVisible = true };
            if (HasItems)
            {
                canDeleteDataItem.CannotDeleteReason = TextResources.FolderHasChildren;
                canDeleteDataItem.CanDelete = false;
                return canDeleteDataItem;
            }

            return canDeleteDataItem;
        }

        /// <summary>
        /// Gets the deletor.
        /// Deletor class determines the list of items which can be deleted, user prompt before deleting, executing delete commands etc.
        /// </summary>
        /// <returns>
        /// The <see cref="IDeletor" />.
        /// </returns>
        public IDeletor GetDeletor()
        {
            return this;
        }

        /// <summary>
        /// Deletes the items through the delete command; the items show busy until it completes.
        /// </summary>
        public void Delete(IList<IDeletable> itemsToDelete, UserCommand deleteCommand)
        {
            var busyItems = itemsToDelete.OfType<IBusyIndicator>().ToList();
            foreach (var busyItem in busyItems)
            {
                busyItem.IsBusy = true;
            }

            Frame.DomainObjectService.ExecuteCommand(deleteCommand)
                .OnInvocationCompleted(() =>
                {
                    foreach (var busyItem in busyItems)
                    {
                        busyItem.IsBusy = false;
                    }
                });
        }

        /// <summary>
        /// Deleted method.
        /// Called form DeletorBase when deletion is successful, currently used for refreshing and firing events if any
        /// in case of instance, control module and templatized model
        /// </summary>
        /// <param name="itemType">
        /// The item Type.
        /// </param>
        public virtual void Deleted(Type itemType)
        {
        }

        /// <summary>
        /// Method which will be called when the hierarchy level is changed.
        /// </summary>
        protected virtual void OnHierarchyLevelChanged()
        {
        }

        /// <summary>
        /// Determines whether the current tree item view model is the models frame root or not.
        /// </summary>
        /// <returns>If current view frame from the model root, true otherwise false</returns>
        public bool IsFrameRoot()
        {
            // This casts Model to Entity, so a node whose model is not an Entity throws here. It
            // also expects both Frame.Owner and its Owner to be present.
            return Frame.Owner.Owner.IsOpen(frame => frame.Content.FrameContentRoot == (Entity)Model);
        }

        /// <summary>
        /// Executes the server command.
        /// </summary>
        /// <param name="userCommand">The user command.</param>
        /// <returns>
        /// Command Invocation
        /// </returns>
        public override CommandInvocation ExecuteServerCommand(UserCommand userCommand)
        {
            // All server command overloads wrap the base call in the same busy bracket. Busy is
            // cleared on completion, whether the command succeeded or faulted.
            this.IsBusy = true;
            var invocation = base.ExecuteServerCommand(userCommand);
            invocation.OnInvocationCompleted(() => this.IsBusy = false);
            return invocation;
        }

        /// <summary>
        /// Executes the server command.
        /// </summary>
        /// <param name="userCommand">The user command.</param>
        /// <param name="proceedWithCallback">The proceed with callback.</param>
        /// <returns>
        /// Command Invocation
        /// </returns>
        public override CommandInvocation ExecuteServerCommand(UserCommand userCommand, Action proceedWithCallback)
        {
            this.IsBusy = true;
            var invocation = base.ExecuteServerCommand(userCommand, proceedWithCallback);
            invocation.OnInvocationCompleted(() => this.IsBusy = false);
            return invocation;
        }

        /// <summary>
        /// Executes the server command.
        /// </summary>
        /// <param name="userCommand">The user command.</param>
        /// <param name="proceedWithResultCallback">The proceed with result callback.</param>
        /// <returns>
        /// Command Invocation
        /// </returns>
        public override CommandInvocation ExecuteServerCommand(UserCommand userCommand, Action<Result> proceedWithResultCallback)
        {
            this.IsBusy = true;
            var invocation = base.ExecuteServerCommand(userCommand, proceedWithResultCallback);
            invocation.OnInvocationCompleted(() => this.IsBusy = false);
            return invocation;
        }

        /// <summary>
        /// Create a Child Explorer Item
        /// </summary>
        /// <param name="createCommand">User Command</param>
        /// <returns>The <see cref="CommandInvocation" /></returns>
        public CommandInvocation CreateChildExplorerItem(UserCommand createCommand)
        {
            Action<Result> proceedWithResult = (Result res) =>
                {
                    // Expanding first makes the children collection load or show, so the created
                    // child can be found right away or reported through CollectionChanged.
                    IsExpanded = true;
                    // The result is read dynamically, so the callback relies on the result object
                    // exposing a Result member holding an Entity. Any other shape throws at run
                    // time inside the callback.
                    dynamic result = res;
                    FindAndSelectCreatedItem(result.Result);
                };

            return this.ExecuteServerCommand(createCommand, proceedWithResult);
        }

        /// <summary>
        /// Create a Child Explorer Item
        /// </summary>
        /// <param name="createCommand">User Command</param>
        /// <param name="isLazy">Create item lazy or partial</param>
        /// <returns>The <see cref="CommandInvocation" /></returns>
        public CommandInvocation CreateChildExplorerItem(UserCommand createCommand, bool isLazy)
        {
            // The lazy overload only expands the node. It does not look for or rename the created
            // child, and isLazy itself is not read.
            Action<Result> proceedWithResult = (Result res) =>
            {
                this.IsExpanded = true;
            };

            return this.ExecuteServerCommand(createCommand, proceedWithResult);
        }

        /// <summary>
        /// Find the created item, select the item and enter into rename mode
        /// </summary>
        /// <param name="createdItem">Newly created item from repo</param>
        private void FindAndSelectCreatedItem(Entity createdItem)
        {
            // Nothing is searched or subscribed when the model or children collection is gone, for
            // example after cleanup has nulled Children.
            if (this.Model == null || this.Children == null)
            {
                return;
            }

            var viewModel = this.FindItemViewModel(createdItem);
            if (viewModel != null)
            {
                SelectAndRenameItem(viewModel);
            }
            else
            {
                // Subscribe to collection change and find newly created item using CollectionChanged event
                NotifyCollectionChangedEventHandler handler = null;
                // The child view model may not exist yet when the create command completes. This
                // one-shot handler looks at the first later collection change and unsubscribes
                // itself whether or not that change carried a tree item. A Reset, or a removal
                // arriving first, therefore ends the wait without selecting anything.
                handler = (object sender, NotifyCollectionChangedEventArgs args) =>
                {
                    // Takes the first added tree item, not the one whose key matches the created
                    // entity, so a batch add selects its first element.
                    viewModel = args.NewItems != null ? args.NewItems.OfType<ITreeListViewItemViewModel>().FirstOrDefault() : null;

                    if (viewModel != null)
                    {
                        SelectAndRenameItem(viewModel);
                    }

                    // The handler detaches itself on the first event, so at most one rename is
                    // triggered per create.
                    this.Children.CollectionChanged -= handler;
                };

                this.Children.CollectionChanged += handler;
            }
        }

        /// <summary>
        /// Find view model for a given entity.
        /// </summary>
        /// <param name="modelItem">Entity to find view model for</param>
        /// <returns>Created view model</returns>
        private ITreeListViewItemViewModel FindItemViewModel(Entity modelItem)
        {
            // Children are iterated as dynamic because each item's Model is read without a static
            // type. A child without a Model member fails at run time, not at compile time.
            dynamic dynamicChildren = this.Children;
            ITreeListViewItemViewModel viewModel = null;
            if (dynamicChildren != null)
            {
                foreach (dynamic item in dynamicChildren)
                {
                    Entity entity = item.Model as Entity;
                    // Matched by entity Key only. Items whose model is not an Entity are skipped.
                    // The first match wins.
                    if (entity != null && entity.Key == modelItem.Key)
                    {
                        viewModel = item;
                        break;
                    }
                }
            }

            return viewModel;
        }

        /// <summary>
        /// Expands the current view model and all its sub hierarchies.
        /// </summary>
        public void ExpandAllHierarchyItems()
        {
            this.ChangeIsExpandedState(true);
        }

        /// <summary>
        /// Collapses the current view model and all its sub hierarchies.
        /// </summary>
        public void CollapseAllHierarchyItems()
        {
            this.ChangeIsExpandedState(false);
        }

        /// <summary>
        /// Sets the busy state when it completes processing.
        /// </summary>
        /// <param name="sender">The worker.</param>
        /// <param name="e">The worker args.</param>
        public void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.IsBusy = false;
        }

        /// <summary>
        /// Changes the isexpanded state.
        /// </summary>
        /// <param name="isexpand">if set to <c>true</c> then expand else collapse the nodes.</param>
        private void ChangeIsExpandedState(bool isexpand)
        {
            this.ChangeExpandedState(isexpand);
        }

        /// <summary>
        /// RecursiveChanging value.
        /// </summary>
        /// <param name="isexpand">if set to <c>true</c> then expand else collapse the nodes.</param>
        private void ChangeExpandedState(bool isexpand)
        {
            // The node itself is always set. Recursion enters only ProjectTreeItemViewModel
            // children that have at least one child, so leaves keep their own IsExpanded value.
            this.IsExpanded = isexpand;
            if (this.Children != null)
            {
                // Children of other view model types are neither expanded nor descended into.
                foreach (var child in this.Children.OfType<ProjectTreeItemViewModel>())
                {
                    if (child.Children.Count > 0)
                        child.ChangeExpandedState(isexpand);
                }
            }
        }

        /// <summary>
        /// Called starting a drag operation.
        /// </summary>
        /// <param name="dragDropInformation">Drag and Drop information.</param>
        public virtual System.Windows.IDataObject GetData(DragDropInformation dragDropInformation)
        {
            return new DataObject(this);
        }

        /// <summary>
        /// Called when a model property has changed.
        /// </summary>
        /// <param name="sender">Property changed was raised by this object.</param>
        /// <param name="e">Property changed event subscription arguments.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ViewModelHelpers.GetPropertyName(() => this.Identifier))
            {
                var identifiableModel = this.Model as IIdentifiable;
                if (identifiableModel != null)
                {
                    // When the model's identifier changes, for example after a rename from
                    // elsewhere, the cached NodeIdentifier follows it.
                    this.NodeIdentifier = identifiableModel.Identifier;
                }
            }

            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// Suspends busy indicator
        /// </summary>
        public void SuspendBusyIndicator()
        {
            // Remember the real busy state before hiding it, so ResumeBusyIndicator can put it
            // back. The backing field is written directly, bypassing the setter, so
            // currentBusyState is not overwritten with false.
            this.currentBusyState = this.IsBusy;
            this.isbusy = false;
            this.RaiseViewModelPropertyChanged(() => this.IsBusy);
        }

        /// <summary>
        /// Resumes busy indicator
        /// </summary>
        public void ResumeBusyIndicator()
        {
            // Goes through the setter. currentBusyState equals the value being assigned, but
            // isbusy was forced to false, so the notification fires whenever the saved state was
            // true.
            this.IsBusy = this.currentBusyState;
        }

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
            invocation.ProceedWith(result =>
                {
                    proceedWithResultCallback?.Invoke(result);
                    OnInnerCommandCompleted(result);
                });
            return invocation.Result;
        }

        protected void HandleComInteropFault(COMInteropFault comInteropFault, string errorMessageCaption, string actionName)
        {
            // The fault is first shown to the user, then recorded as an error summary. Model must
            // be an Entity, because its Key becomes the summary key.
            ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(this.Frame, ProjectTextResources.GenerationFailed, ((ServerInternalFault)comInteropFault).Message, errorMessageCaption, this.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None, true);
            this.Frame?.DomainObjectService.ExecuteCommand(new SaveLastActionSummary
            {
                Severity = TrailSeverity.Error,
                Key = ((Entity)this.Model).Key.ToString(),
                Message = ProjectTextResources.GenerationFailed,
                DetailedMessage = ((ServerInternalFault)comInteropFault).Message,
                Action = actionName,
                Target = (Entity)this.Model,
            });
        }
    }
}
