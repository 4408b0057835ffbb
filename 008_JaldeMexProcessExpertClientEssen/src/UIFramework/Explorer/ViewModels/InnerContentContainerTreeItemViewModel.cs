using System;
using System.Windows;
using System.Linq.Expressions;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Input;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.CommonControls.Notifications;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels
{
    public abstract class InnerContentContainerTreeItemViewModel : ExplorerTreeItemViewModel, IUiPropertyDisplayer, IInnerContentContainerTreeItemViewModel
    {
        #region Constructor
        protected InnerContentContainerTreeItemViewModel(object model, IViewModel parent, IViewFrame frame)
            : base(model, parent, frame)
        {
            InnerContentExpandedCommand = new RelayCommand<ExpandedEventArgs>(OnInnerContentExpanded);
            ClosedCommand = new RelayCommand(OnClose);
            ExpandedCommand = new RelayCommand(OnExpanded);

            InnerContentSharingGroup = string.Empty;
        }

        protected InnerContentContainerTreeItemViewModel(IViewModel parent, IViewFrame frame)
            : this(null, parent, frame)
        {
        }
        #endregion

        #region Properties
        public string InnerContentSharingGroup { get; set; }
        public bool IsWrapEditorOpenInProgress { get; set; }


        /// <summary> Gets the workspace for the InnerContent holding explorer items.
        /// This will always return a valid workspace. </summary>
        public IWorkspace InnerWorkspace
        {
            get
            {
                // A workspace that was closed is replaced rather than reused, so callers never
                // receive a closed instance; the new one is created under the current sharing
                // group.
                if (cachedWorkspace == null || cachedWorkspace.IsClosed)
                {
                    cachedWorkspace = Frame.CreateInnerWorkspace(InnerContentSharingGroup, false);
                    // Drag and drop listeners are turned off on every new inner workspace,
                    // including a replacement created after a close.
                    cachedWorkspace.EnableDragDropGlobalListeners = false;
                }

                return cachedWorkspace;
            }
        }

        /// <summary> Gets if the Inner Content of the item is empty. </summary>
        public bool IsInnerWorkspaceClosed
        {
            get
            {
                // Unlike InnerWorkspace, this check never creates a workspace, so it can be read
                // without side effects.
                return cachedWorkspace == null || cachedWorkspace.IsClosed;
            }
        }

        /// <summary> Gets the identifier with properties. </summary>
        public string IdentifierWithProperties
        {
            get
            {
                var model = Model as IIdentifiable;
                // Models without an identifier yield an empty string rather than a partial label.
                if (model != null)
                    return string.Format(CultureInfo.CurrentCulture, "{0} : {1}", model.Identifier, TextResources.SWProperties);
                return string.Empty;
            }
        }

        private bool hasInnerContentToExpand;
        /// <summary>
        /// Gets or sets a flag which states if the item can expand inner content.
        /// 
        /// This should be true in items like links or certain folders,
        /// and false in items like sequences or procedures.
        /// </summary>
        public bool HasInnerContentToExpand
        {
            get
            {
                return hasInnerContentToExpand;
            }
            set
            {
                hasInnerContentToExpand = value;
                this.RaiseViewModelPropertyChanged(() => HasInnerContentToExpand);
            }
        }

        private bool isDefaultMinSizeConstrained;
        /// <summary>
        /// Gets or sets a value indicating whether the element it is a restricted item and will use DefaultMinSize.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsDefaultMinSizeConstrained
        {
            get
            {
                return this.isDefaultMinSizeConstrained;
            }
            set
            {
                if (this.isDefaultMinSizeConstrained != value)
                {
                    this.isDefaultMinSizeConstrained = value;
                    this.RaiseViewModelPropertyChanged("IsDefaultMinSizeConstrained");
                }
            }
        }

        private bool isExplorerNodeSizeRestored;
        /// <summary>
        /// Gets or sets a value indicating whether the Size of the ExplorerNode was restored and adjusted.
        /// </summary>
        [RaisePropertyChanged]
        public bool IsExplorerNodeSizeRestored
        {
            get
            {
                return this.isExplorerNodeSizeRestored;
            }
            set
            {
                if (this.isExplorerNodeSizeRestored != value)
                {
                    this.isExplorerNodeSizeRestored = value;
                    this.RaiseViewModelPropertyChanged("IsExplorerNodeSizeRestored");
                }
            }
        }

        private object innerContent;
        /// <summary>
        /// Gets or sets the inner content container.
        /// 
        /// This is typically a workspace, but the explorer is kept
        /// separated from the workspace as if we place the explorer
        /// inside a workspace, some issues happen (rename problems and
        /// wrappers loading problems).
        /// </summary>
        public virtual object InnerContent
        {
            get
            {
                return innerContent;
            }
            set
            {
                innerContent = value;
                this.RaiseViewModelPropertyChanged(() => InnerContent);
            }
        }

        private RelayCommand<ExpandedEventArgs> innerContentExpandedCommand;
        /// <summary> Gets or sets the expanded command. </summary>
        public RelayCommand<ExpandedEventArgs> InnerContentExpandedCommand
        {
            get
            {
                return innerContentExpandedCommand;
            }
            set
            {
                innerContentExpandedCommand = value;
                this.RaiseViewModelPropertyChanged(() => InnerContentExpandedCommand);
            }
        }

        private RelayCommand<RoutedEventArgs> innerContentResizeStartedCommand;
        /// <summary> Gets or sets the resize started command for the child content node. </summary>
        public RelayCommand<RoutedEventArgs> InnerContentResizeStartedCommand
        {
            get
            {
                return innerContentResizeStartedCommand;
            }
            set
            {
                if (innerContentResizeStartedCommand != value)
                {
                    innerContentResizeStartedCommand = value;
                    this.RaiseViewModelPropertyChanged("InnerContentResizeStartedCommand");
                }
            }
        }

        private RelayCommand closedCommand;
        /// <summary>
        /// Gets or sets the closed command.
        /// </summary>
        public RelayCommand ClosedCommand
        {
            get
            {
                return closedCommand;
            }
            set
            {
                closedCommand = value;
                this.RaiseViewModelPropertyChanged(() => ClosedCommand);
            }
        }

        private RelayCommand expandedCommand;
        /// <summary>
        /// Gets or sets the expanded command.
        /// </summary>
        public RelayCommand ExpandedCommand
        {
            get
            {
                return expandedCommand;
            }
            set
            {
                expandedCommand = value;
                this.RaiseViewModelPropertyChanged(() => ExpandedCommand);
            }
        }

        private bool allowResizeContent = true;
        public bool AllowResizeContent
        {
            get
            {
                return allowResizeContent;
            }
            set
            {
                allowResizeContent = value;
                this.RaiseViewModelPropertyChanged(() => AllowResizeContent);
            }
        }
        #endregion

        #region Methods
        public CommandInvocation CreateInnerContentItem(UserCommand createCommand)
        {
            // While properties are shown the command runs without a callback, so a successful
            // creation neither expands the inner content nor starts a rename.
            if (IsShowingProperties)
            {
                return ExecuteServerCommand(createCommand);
            }

            // On success the inner content is expanded first, and the rename is queued at
            // background priority so it runs after the expanded content has had a chance to load.
            Action<Result> callback = res =>
            {
                if (res.IsSuccess)
                {
                    if (!IsInnerContentExpanded)
                    {
                        ExpandInnerContent();
                    }

                    DispatchHelper.DispatcherQueueBackground(() => OnInnerContentItemCreated(res));
                }
            };
            return ExecuteServerCommand(createCommand, callback);
        }
        #endregion

        #region Create e Mon
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "Supression is OK here.")]
        public CommandInvocation CreateInnerContentItem<TModel>(UserCommand createCommand)
            where TModel : JaldeMex.ProcessExpert.Data.Entity
        {
            // If we are showing properties we don't want to monitor inner tree creations because
            // if an item is created from properties window (paste special for example) with an active selection on the explorer
            // we will be unnecessarelly changing the explorer and expanding nodes.
            if (IsShowingProperties)
            {
                return ExecuteServerCommand(createCommand);
            }

            // The server result arrives in the callback while the created entity is reported by
            // the notifier, and these two can come in either order; result is shared so the
            // notifier callback can pass it on, and it may still be null then.
            Result result = null;
            Action<Result> callback = res =>
            {
                result = res;

                // When the content is already expanded the rename is queued here; otherwise
                // EnityCreated expands and renames once the notifier sees the new entity.
                if (IsInnerContentExpanded)
                {
                    DispatchHelper.DispatcherQueueBackground(() => OnInnerContentItemCreated(res));
                }
            };

            Action<TModel> localCallback = model =>
            {
                EnityCreated(result);
            };

            // Creation is only monitored for collapsed content, since expanded content needs no
            // expansion after the create.
            if (!IsInnerContentExpanded)
            {
                MonitorChanges(localCallback);
            }

            return ExecuteServerCommand(createCommand, callback);
        }

        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "Supression is OK here.")]
        protected void MonitorChanges<TModel>(Action<TModel> callback) where TModel : JaldeMex.ProcessExpert.Data.Entity
        {
            // Only one notifier is kept; any earlier one is disposed before being replaced.
            UnmonitorChanges();
            entityCreationNotifier = new EntityCreationNotifier<TModel>(Frame, callback, true);
        }

        private void EnityCreated(Result result)
        {
            // The notifier is disposed first so this runs once per monitored creation.
            UnmonitorChanges();

            if (!IsInnerContentExpanded)
            {
                // The notifier callback may run off the UI thread, so the expansion is run on the
                // application dispatcher.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(ExpandInnerContent));
            }

            // A null result means the notifier fired before the server callback, so no rename is
            // attempted.
            if (result != null)
            {
                DispatchHelper.DispatcherQueueBackground(() => OnInnerContentItemCreated(result));
            }
        }

        public void UnmonitorChanges()
        {
            // The field is typed object because the notifier is generic over TModel; dynamic
            // dispatch reaches Dispose without knowing that type. The field is not cleared, so a
            // later call disposes the same instance again.
            dynamic model = entityCreationNotifier;
            if (model != null)
            {
                model.Dispose();
            }
        }

        /// <summary>
        /// Called when [inner content item created].
        /// This event will be raised only if right after the item is created,
        /// by a create command, another create command is used in this region.
        /// </summary>
        /// <param name="result">The result.</param>
        protected virtual void OnInnerContentItemCreated(Result result)
        {
            // The check is made first because reading InnerWorkspace would create a new workspace
            // when none is open.
            if (!IsInnerWorkspaceClosed)
            {
                // Search all grid frames in inner content container.
                ExplorerGridFrameContentViewModelBase contentViewModel = InnerWorkspace.FrameContentOfType<ExplorerGridFrameContentViewModelBase>();
                if (contentViewModel != null)
                {
                    // Sets edit rename mode to the created item.
                    ViewModelHelper.RenameFrameContentGridItem(result, contentViewModel.Owner, contentViewModel.GridItems);
                }
            }
        }

        /// <summary>
        /// Creates an inner content item.
        /// This method will not confirm that the user created the element successfully.
        /// If you want to check the result of the creation directly use the other overload
        /// that accepts strings instead.
        /// </summary>
        /// <param name="createServiceCommand"> The command for the service. </param>
        /// <returns> A command invocation. </returns>
        public CommandInvocation CreateInnerContentItem(UserCommand createServiceCommand, string errorCaption, string errorTitle)
        {
            // This overload always passes through the plain overload, so the properties check and
            // the expand then rename sequence still apply.
            var command = CreateInnerContentItem(createServiceCommand);

            command.Subscribe(ProcessCommandFeedback);
            // The message box is shown on the UI dispatcher because faults may be reported on
            // another thread.
            command.HandleFaults(res => System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => 
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, res.Fault.Message, errorCaption, 
                    errorTitle, MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.OK, false))));

            return command;
        }

        private bool isshowingProperties = false;
        /// <summary>
        /// Gets or sets a value indicating whether current node is showing his properties
        /// in the inner content.
        /// </summary>
        /// <value>
        /// A value indicating whether current node is showing his properties
        /// in the inner content.
        /// </value>
        public virtual bool IsShowingProperties
        {
            get { return isshowingProperties; }
            set
            {
                if (isshowingProperties != value)
                {
                    isshowingProperties = value;
                    // Properties content cannot be resized, so resizing is allowed exactly when
                    // properties are not shown.
                    AllowResizeContent = !IsShowingProperties;
                    this.RaiseViewModelPropertyChanged(() => IsShowingProperties);
                }
            }
        }

        public bool IsPropertiesVisible { get; set; }

        private string innerContentExpandedToolTip;
        /// <summary> Gets or sets the inner content expanded tool tip. </summary>
        public string InnerContentExpandedToolTip
        {
            get
            {
                return innerContentExpandedToolTip;
            }
            set
            {
                innerContentExpandedToolTip = value;
                this.RaiseViewModelPropertyChanged(() => InnerContentExpandedToolTip);
            }
        }

        private string innerContentCollapsedToolTip;
        /// <summary> Gets or sets the inner content collapsed tool tip. </summary>
        public string InnerContentCollapsedToolTip
        {
            get
            {
                return innerContentCollapsedToolTip;
            }
            set
            {
                innerContentCollapsedToolTip = value;
                this.RaiseViewModelPropertyChanged(() => InnerContentCollapsedToolTip);
            }
        }

        public event EventHandler InnerContentClosed;

        /// <summary>
        /// Tries to change the inner content.
        /// This method might not instantly finish the content change as
        /// the shut down of the content may take some time.
        /// If the content is not closed, even after a ClosureResult
        /// it will return false, otherwise it will return true.
        /// 
        /// If closed check is FALSE then the change will be performed even if it's not closed.
        /// This is used when all is being closed already.
        /// </summary>
        /// <param name="newContent">The identifier associated to hold the new content.</param>
        /// <param name="hasContentToShow">Indicates if the new element has content to show.</param>
        public ClosureResult TryChangeInnerContent(object newContent, bool hasContentToShow)
        {
            // When showing properties, it's not possible to determine if identifier has changed.
            if ((IsShowingProperties && HasErrors))
            {
                RemoveValidationErrors(IdentifierKey);
                NodeIdentifier = OriginalIdentifier;
            }

            // This is cleared before any switch; ChangeToProperties sets it back after the
            // properties content is in place.
            IsShowingProperties = false;

            if (innerContent is ICloseable)
            {
                if (InnerContentClosed != null)
                {
                    InnerContentClosed(this, null);
                }

                return ChangeClosableInnerContent(newContent, hasContentToShow);
            }

            // If the inner content is not closable
            // we just go forward changing the inner content
            // with no additional care.
            DisposeInnerContent();
            // A non closeable content is replaced at once and null is returned, and callers read
            // null as the change being complete.
            SwitchInnerContent(newContent, hasContentToShow);

            return null;
        }

        /// <summary> Forces Inner Content Close. </summary>
        public void ForceInnerContentClose()
        {
            DisposeInnerContent();
            // The cached workspace is dropped so the next InnerWorkspace read builds a new one.
            cachedWorkspace = null;
            SwitchInnerContent(null, HasInnerContentToExpand);
        }

        public bool IsInnerContentExpanded
        {
            get
            {
                return isinnerContentExpanded;
            }
            set
            {
                isinnerContentExpanded = value;
                this.RaiseViewModelPropertyChanged(() => IsInnerContentExpanded);
            }
        }

        #region Related Methods
        private bool isinnerContentExpanded;

        private IWorkspace cachedWorkspace;

        private object entityCreationNotifier;

        #endregion

        /// <summary>
        /// Returns a value indicating if properties can be showed for this item.
        /// </summary>
        /// <returns>
        /// A value indicating if properties can be showed for this item.
        /// </returns>
        public virtual bool CanShowProperties()
        {
            return false;
        }

        /// <summary>
        /// Shows the item properties.
        /// </summary>
        public virtual void ShowProperties()
        {
            // When showing properties, it's not possible to determine if identifier has changed.
            if (HasErrors)
            {
                RemoveValidationErrors(IdentifierKey);
                NodeIdentifier = OriginalIdentifier;
            }

            this.RaiseViewModelPropertyChanged(() => Identifier);
            this.RaiseViewModelPropertyChanged(() => IdentifierWithProperties);

            // A null result means the switch already happened, so the properties view can be shown
            // right away; otherwise it waits until the close succeeds.
            ClosureResult resultCloseInnerContent = TryChangeInnerContent(null, false);
            if (resultCloseInnerContent == null)
            {
                //This means inner content is already closed
                //so we can change to properties
                ChangeToProperties();
                return;
            }

            resultCloseInnerContent.ExecuteOnSuccess(ChangeToProperties);
        }

        protected internal string GetEntityKey()
        {
            string key;
            JaldeMex.ProcessExpert.Data.Entity entity = Model as JaldeMex.ProcessExpert.Data.Entity;
            IIdentifiable identifiable = Model as IIdentifiable;

            if (entity != null)
            {
                key = entity.Key.ToString();
            }
            else
            {
                // Models that are not entities get a key from the parent entity key and their
                // identifier, for example parent key 42 and identifier "Pump" give "42_Pump". This
                // branch assumes the parent model is an entity and the model is identifiable.
                key = string.Format("{0}_{1}",
                    (Parent.Model as JaldeMex.ProcessExpert.Data.Entity).Key.ToString(),
                    identifiable.Identifier);
            }

            return key;
        }
        #endregion

        #region Private Methods

        private ClosureResult ChangeClosableInnerContent(object newContent, bool hasInnerContentToShow)
        {
            // Nothing is done while a wrap editor is opening or when the new content equals the
            // current one.
            if (!IsWrapEditorOpenInProgress && newContent != InnerContent)
            {
                ICloseable closeableContent = InnerContent as ICloseable;

                if (closeableContent != null)
                {
                    // A close already in progress returns null so a second close is not started.
                    if (closeableContent.IsClosing)
                    {
                        return null;
                    }

                    //When deleting multiple selected elements from explorer, if a workspace is rendered
                    //when it's selected, inner tree state can't be identified properly and we must set HasInnerContentToExpand=false
                    //to avoid expand icon and expand selected property appears.
                    bool isWorkspace = innerContent is Workspace;
                    // A workspace that is already closed is cleared directly without calling
                    // TryClose, which also resets the expand flag through hasInnerContentToShow.
                    if (IsInnerWorkspaceClosed && isWorkspace)
                    {
                        SwitchInnerContent(null, hasInnerContentToShow);
                        return null;
                    }

                    ClosureResult result = closeableContent.TryClose();

                    // A refused synchronous close keeps the current content and hands the result
                    // back so the caller can see the refusal.
                    if (!result.IsClosed && !result.IsAsyncClosing)
                    {
                        return result;
                    }

                    // Dispose, clearing the cache and the switch run only after the close
                    // succeeds, which may be later for an asynchronous close.
                    result.ExecuteOnSuccess(() =>
                                                {
                                                    DisposeInnerContent();
                                                    cachedWorkspace = null;
                                                    SwitchInnerContent(newContent, hasInnerContentToShow);
                                                });

                    return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Disposes the inner content (given that it implements IDisposable).
        /// </summary>
        private void DisposeInnerContent()
        {
            // Monitoring stops with the content so a pending creation cannot expand content that
            // has been replaced.
            UnmonitorChanges();

            // If the inner content is disposable
            // dispose it to free up resources.
            var disposableInnerContent = InnerContent as IDisposable;
            if (disposableInnerContent != null)
            {
                disposableInnerContent.Dispose();
            }
        }

        /// <summary>
        /// Performs the switch between content.
        /// </summary>
        /// <param name="newContent">The new content. </param>
        /// <param name="hasInnerContentToShow"> The has inner content to show. </param>
        private void SwitchInnerContent(object newContent, bool hasInnerContentToShow)
        {
            InnerContent = newContent;
            HasInnerContentToExpand = hasInnerContentToShow;
            // The expanded state follows directly from whether any content is held.
            IsInnerContentExpanded = newContent != (object)null;
        }

        private void ChangeToProperties()
        {
            // TryChangeInnerContent sets IsShowingProperties to false on entry, so it is set to
            // true only after the call returns.
            TryChangeInnerContent(Frame.ViewModelFactory.CreateViewModel(Model, Frame, "Properties",
                new ViewModelExtraConstructionStateInfo() { Owner = this }), false);

            IsShowingProperties = true;
        }

        /// <summary> Called when [inner content expanded]. </summary>
        /// <param name="args"> The arguments. </param>
        public virtual void OnInnerContentExpanded(ExpandedEventArgs args)
        {
            // Expanding does nothing here; only a collapse closes the content, and subclasses
            // override this to open it.
            if (!args.IsExpanded)
            {
                TryChangeInnerContent(null, false);
            }
        }
        #endregion

        #region Overrides
        public override Tuple<bool, bool> CanRename()
        {
            // Renaming is blocked while busy or while inner content is open.
            return new Tuple<bool, bool>(!IsBusy && !IsInnerContentExpanded, true);
        }

        protected virtual void OnClose()
        {
            IsExpanded = false;
        }

        protected virtual void OnExpanded()
        {
            // Items with child tree items expand as a normal tree and do not open inner content.
            if (HasItems)
            {
                return;
            }

            ExpandInnerContent();
        }

        public void ExpandInnerContent()
        {
            if (!IsInnerContentExpanded)
            {
                OnInnerContentExpanded(new ExpandedEventArgs(null) { IsExpanded = true });
            }
        }

        public override void OnIsExpandedChanged()
        {
            if (!IsExpanded)
            {
                CollapseNode();
            }

            base.OnIsExpandedChanged();
        }

        private void CollapseNode()
        {
            IsExpanded = false;
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnModelPropertyChanged(sender, e);

            if (e.PropertyName == "Identifier" && IsShowingProperties)
            {
                this.RaiseViewModelPropertyChanged(() => IdentifierWithProperties);
            }
        }

        public void OnFrameClosing(object sender, CancellableEventArgs cancellableEventArgs)
        {
            // The frame close is cancelled while a command or a wrap editor open is still in
            // progress.
            if (IsBusy || IsWrapEditorOpenInProgress)
            {
                cancellableEventArgs.Cancel = true;
            }
        }

        protected override void CleanUpmanagedResources()
        {
            UnmonitorChanges();
            // The handler is removed so the frame no longer refers to this item after cleanup.
            Frame.Closing -= OnFrameClosing;

            if (InnerContent != null)
            {
                TryChangeInnerContent(null, false);
            }

            base.CleanUpmanagedResources();
        }


        public override IEnumerable<ICommand> Commands
        {
            get
            {
                // No context menu commands are offered while properties are shown.
                if (!IsShowingProperties)
                {
                    return Frame.DomainObjectService.GetContextMenuCommands(Model, this, null, false);
                }

                return null;
            }
        }
        #endregion
    }
}
