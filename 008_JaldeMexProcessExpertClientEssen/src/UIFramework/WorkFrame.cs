/*
 * View-model for one frame that hosts a FrameContent inside a WorkArea, and owns its session,
 * locks and closing sequence. The constructor wires the content, registers the frame with
 * FramesManager, and either creates its own session (and later disposes it) or shares one passed
 * in. LoadData defers loading to the dispatcher; frames outside the "Global" system first acquire
 * a view lock and force-close if that fails. TryClose asks the workspace and CanClose: Closing
 * handlers may veto or queue closure tasks, and inner workspaces must agree. Close then closes
 * inner workspaces, runs the queued tasks and, on success, CommitClosure releases the lock state,
 * disposes content and session, raises Closed and unregisters the frame.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using JaldeMex.ProcessExpert.ClientEssentials.Exceptions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.Utilities.WPF.UIControlHelpers.UIContext;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using Application = System.Windows.Application;

    internal class WorkFrame : ObservableViewModelBase, IViewFrame, ICloseable, IContextProvider, IDragSource, IDropTarget, IContextualHelpProvider
    {
        private string viewTitle;
        private bool isclosable;
        private string iconResourceKey;
        private bool isselected;
        private bool isactive;
        /// <summary>
        /// Written inside the dispatcher callback of LoadData and in OnAcquireViewLock. It is
        /// volatile so that IsLoaded and later LoadData calls read the current value.
        /// </summary>
        private volatile bool isloaded;
        private WorkArea owner;
        private string titleToolTip;
        private readonly ViewFrameSession frameSession;
        /// <summary>
        /// True only when the constructor created the session. A session shared through the
        /// creation parameters is never disposed by this frame.
        /// </summary>
        private readonly bool ownsFrameSession;
        private bool isFullScreen;

        public event EventHandler Closed;

        public event EventHandler Disposed;

        public event EventHandler Activated;

        public event EventHandler<CancellableEventArgs> Closing;
        /// <summary>
        /// Passed to GarbageCollectionHelper.Induce at the end of CommitClosure.
        /// </summary>
        public bool IsGcForced { get; set; }
        public event EventHandler Reloaded;

        public event EventHandler<CancellableEventArgs> Reloading;

        public event EventHandler<LockedEventArgs> FrameLocked;

        /// <summary>
        /// Recorded by Close(bool), so ForceClose sets it to true and the TryClose path sets it to
        /// false.
        /// </summary>
        public bool IsClosureForced { get; private set; }

        public bool IsClosed { get; private set; }
        public ViewContext Context { get; private set; }

        public bool RegisterForDragDrop { get; set; }

        public bool AllowDragOutOfWorkspace { get; set; }

        /// <summary>
        /// This accessor and the ones below return null when Content is absent, for example after
        /// CleanUpmanagedResources has released it.
        /// </summary>
        public Control ViewContent
        {
            get
            {
                if (Content == null)
                {
                    return null;
                }

                return Content.View;
            }
        }

        [Obsolete("Use the property of Content object instead")]
        public IViewModelFactory ViewModelFactory
        {
            get
            {
                if (Content == null)
                {
                    return null;
                }

                return Content.ViewModelFactory;
            }
        }
        
        [Obsolete("Use the property of Content object instead")]
        public Extensions.IExtensionManager ExtensionManager
        {
            get
            {
                if (Content == null)
                {
                    return null;
                }

                return Content.ExtensionManager;
            }
        }

        public IUiContextFilter UiContextFilter
        {
            get
            {
                if (Content == null)
                {
                    return null;   
                }

                return Content.UiContextFilter;
            }
        }

        private readonly IList<Workspace> innerWorkspaces = new List<Workspace>();

        /// <summary>
        /// Filled by OnClose with the args of Closing handlers that supplied a ClosureTask.
        /// ExecuteAsyncClosureTasks drains it while Close runs.
        /// </summary>
        private Queue<CancellableEventArgs> asyncClosureTasks = new Queue<CancellableEventArgs>();
        
        internal WorkFrame(FrameCreationParameters param)
        {
            this.isclosable = param.IsClosable;
            this.System = param.System;
            this.Domain = param.Domain;
            InternalName = param.InternalName;
            ViewTitle = param.ViewTitle;
            IconResourceKey = param.IconResourceKey;

            Content = param.Content;
            Content.Owner = this;
            FrameId = Guid.NewGuid();
            this.ContentSignature = param.Signature;

            // Paired with UnregisterFrame(FrameId) in CommitClosure, so a frame whose closure
            // never commits stays registered.
            FramesManager.RegisterFrame(this);

            if (param.Session == null)
            {
                ownsFrameSession = true;
                if (param.IsMultiViewFrame)
                {
                    frameSession = new MultiViewFrameSession(this);
                }
                else
                {
                    frameSession = new ViewFrameSession(this);
                }
            }
            else
            {
                frameSession = param.Session;
            }

            // Taken from the session, so frames that share a session also share one domain object
            // service and its Disposed notification.
            this.DomainObjectService = frameSession.DomainObjectService;

            this.CloseCommand = new CloseWorkFrameWrapper(this);

            Content.PropertyChanged += this.ContentOnPropertyChanged;

            // must be set before any UI controls are created
            Content.InitializeComponents();

            // A frame that is not hidden starts active. Setting true also raises Activated, though
            // no handlers are attached this early.
            IsActive = !param.Hidden;
            RegisterForDragDrop = true;

            Context = new ViewContext(FrameId, InternalName, System, Domain);

            // Forwards disposal of the session's service as this frame's Disposed event, with the
            // frame as sender.
            frameSession.DomainObjectService.Disposed += (a, b) =>
                {
                    if (Disposed != null)
                        Disposed(this, new EventArgs());
                };
        }

        public IWorkArea Owner
        {
            get { return owner; }
            set
            {
                // The setter only detaches from the previous area through RemoveFrame. Attaching
                // to the new area is done separately by Show through AttachFrame.
                if (!ReferenceEquals(owner, value))
                {
                    if (owner != null)
                    {
                        owner.RemoveFrame(this);
                    }

                    owner = (WorkArea)value;
                    RaiseViewModelPropertyChanged(() => Owner);
                }
            }
        }

        internal WorkArea WorkArea
        {
            get { return owner; }
            set
            {
                Owner = value;
            }
        }

        public string System { get; private set; }

        public string Domain { get; private set; }

        public string InternalName { get; private set; }

        /// <summary>
        /// TryClose treats -1 as a frame that is not placed in its area's frame list.
        /// </summary>
        public int Index => owner.Frames.IndexOf(this);

        public string ViewTitle
        {
            get { return viewTitle; }
            set
            {
                if (viewTitle != value)
                {
                    viewTitle = value;
                    RaiseViewModelPropertyChanged(() => ViewTitle);
                }
            }
        }

        public string TitleToolTip
        {
            get
            {
                return this.titleToolTip;
            }

            set
            {
                if (this.titleToolTip != value)
                {
                    titleToolTip = value;
                    RaiseViewModelPropertyChanged(() => TitleToolTip);
                }
            }
        }

        public string IconResourceKey
        {
            get { return iconResourceKey; }
            set
            {
                if (iconResourceKey != value)
                {
                    iconResourceKey = value;
                    RaiseViewModelPropertyChanged(() => IconResourceKey);
                }
            }
        }

        public IDomainObjectService DomainObjectService { get; private set; }

        public ViewFrameSession FrameSession
        {
            get
            {
                return this.frameSession;
            }
        }

        public string RootObjectId { get; set; }

        public bool IsClosable
        {
            get { return isclosable; }
            set
            {
                if (isclosable != value)
                {
                    isclosable = value;
                    InvalidateCapabilities();
                    RaiseViewModelPropertyChanged(() => IsClosable);
                }
            }
        }

        public bool IsClosing { get; set; }

        public ICommand CloseCommand { get; private set; }

        public bool IsSelected
        {
            get { return isselected; }
            set
            {
                if (isselected != value)
                {
                    isselected = value;
                    RaiseViewModelPropertyChanged(() => IsSelected);
                }
            }
        }

        public bool IsActive
        {
            get
            {

                return this.isactive;
            }

            set
            {
                if (isactive != value)
                {
                    isactive = value;
                    RaiseViewModelPropertyChanged(() => IsActive);
                }

                // Activated is raised on every assignment of true, even when the frame was already
                // active, so each Activate call notifies handlers again.
                if (value)
                {
                    OnActivated();
                }
            }
        }

        public Guid ContentSignature { get; set; }

        public Guid FrameId { get; set; }

        public FrameContent Content { get; private set; }

        [Obsolete("Use the property of Content object instead")]
        public CommandInvokingEnvironments EnvironmentType { get; set; }

        public IContentContext ContextInfo { get; private set; }

        public bool IsLoaded
        {
            get { return isloaded; }
        }

        public virtual IEnumerable<ICommand> Commands
        {
            get { return Workspace.GetContextMenuCommands(this); }
        }

        public IList<IWorkspace> InnerWorkspaces
        {
            // Use a copied list to assure that the collection can not change inside a foreach
            // loop which can lead to a stack overflow or unhandled exception
            get { return this.innerWorkspaces.OfType<IWorkspace>().ToList(); }
        }

        public IWorkspace RootWorkspace
        {
            get
            {
                return GetParentWorkSpace(this);
            }
        }
       
        public bool IsFullScreen
        {
            get
            {
                return this.isFullScreen;
            }
            internal set
            {
                this.isFullScreen = value;
                // Raises the change notification on every assignment, even when the value is
                // unchanged.
                this.RaiseViewModelPropertyChanged("IsFullScreen");
            }
        }

        public IMainViewFrameViewModel SwitchToFullScreen(string message, ImageSource capture, Size originalSize, Size minimalSize)
        {
            return ClientContext.Instance.Host.UiManager.OpenMainViewFrameFullScreen(this, message, capture, originalSize, minimalSize);
        }

        /// <summary>
        /// Walks frame → area → workspace → owning frame, and stops at the first workspace that has
        /// no owning frame. Example: frame F sits in workspace W1, which frame F0 owns, and F0 sits
        /// in W0, which has no owner; the result is W0.
        /// </summary>
        private static IWorkspace GetParentWorkSpace(IViewFrame workFrame)
        {
            if (workFrame.Owner.Owner.Owner == null)
            {
                return workFrame.Owner.Owner;
            }

            return GetParentWorkSpace(workFrame.Owner.Owner.Owner);
        }

        public void LoadData()
        {
            // A frame that is already loaded does not reload; it only signals OnLoadDataFinished.
            // With no Content, nothing happens.
            if (Content != null && !isloaded)
            {
                ContextInfo = Content.FrameContext();

                // Runs at Background priority, so loading waits until the dispatcher has handled
                // higher-priority work such as rendering.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                  {
                      // The "Global" system loads straight away. Every other system must first
                      // obtain a view lock on its System target.
                      if (this.System == "Global")
                      {
                          Content.LoadDataContext();
                          isloaded = true;
                      }
                      else
                      {
                          var cmd = new AcquireViewLock() { Target = System };

                          Result result = this.DomainObjectService.ExecuteCommand(cmd).Result;

                          OnAcquireViewLock(result);
                      }
                  }), global::System.Windows.Threading.DispatcherPriority.Background);
            }
            else if (Content != null)
            {
                Content.OnLoadDataFinished();
            }
        }

        private void OnAcquireViewLock(Result result)
        {

            // If the lock is refused, the frame shows either the concurrent-usage fault or the
            // failure reason and then force-closes, skipping Closing handlers. isloaded stays
            // false.
            if (!result.IsSuccess)
            {
                var concurrentUsageFault = result.Fault as ConcurrentUsageFault;
                if (concurrentUsageFault != null)
                {
                    ClientExceptionHandler.ShowConcurrentUsageFault(concurrentUsageFault);
                }
                else
                {
                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(null, result.ReasonForFailure, (string)null);
                }

                ForceClose();
            }
            else
            {
                Content.LoadDataContext();
                isloaded = true;
            }
        }

        public ClosureResult TryClose()
        {
            var result = new ClosureResult(this);

            // watch out. ClientViewWorkspace.Close can return false and the frame is yet not 
            // not totally closed, it includes/need a asynchronous closing process. We must prevent
            // to recall a close while the previous close is in progress.
            if (IsClosing)
            {
                return result;
            }

            // A frame that is not in its area's list skips the workspace check. Otherwise the
            // workspace must allow closing now before any handler is asked.
            if ((Index == -1) || (owner.Workspace.CanCloseWorkFrameNow())) 
            {
                if (CanClose())
                {
                    result.AttachInner(Close(false));
                    return result;
                }
            }

            // Reached when the workspace refuses or a handler or inner workspace vetoes. The frame
            // stays open and IsClosing is left untouched.
            result.CancelClosure();
            return result;
        }

        public void ForceClose()
        {
            Close(true);
        }

        public bool CanClose()
        {
            // OnClose runs first and also rebuilds the closure-task queue. Because of the
            // short-circuit, inner workspaces are not asked once a Closing handler cancels.
            return OnClose() && innerWorkspaces.All(w => w.CanClose());
        }

        public ClosureResult Close(bool isforcedClosed)
        {
            IsClosureForced = isforcedClosed;
            // ForceClose comes here directly, so a forced close never calls Closing handlers or
            // the workspace check.
            return Close();
        }

        public ClosureResult Close()
        {
            ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture, "ONCLOSE {0}#{1}", InternalName, this.GetHashCode());

            var result = new ClosureResult(this);
            if (this.IsClosing)
            {
                return result;
            }

            result.BeginClosure();

            // close the inner workspaces
            if (innerWorkspaces.Count > 0)
            {
                // Takes a copy because each inner workspace's Closed handler removes it from
                // innerWorkspaces while this loop runs.
                var spaces = new List<Workspace>(innerWorkspaces);
                result.AttachInner(spaces.Select(w => w.Close()).ToList());
            }

            // The queued closure tasks are handed to ClosureResult as a callback, and
            // CommitClosure is registered to run only if the closure succeeds.
            result.BeginClosure(() => ExecuteAsyncClosureTasks(result));
            result.ExecuteOnSuccess(CommitClosure);

            return result;
        }

        private void ExecuteAsyncClosureTasks(ClosureResult result)
        {
            // Tasks run in the order their handlers were called. The first task that sets Cancel
            // cancels the whole result and stops the loop; any later tasks stay queued until
            // OnClose clears the queue on the next attempt.
            lock (asyncClosureTasks)
            {
                while (asyncClosureTasks.Count > 0)
                {
                    var eventargs = asyncClosureTasks.Dequeue();
                    eventargs.ClosureTask(eventargs);
                    if (eventargs.Cancel)
                    {
                        result.CancelClosure();
                        return;
                    }
                }
            }
        }
        
        [SuppressMessage("Microsoft.Security", "CA2122:Donotindirectlyexposemethodswithlinkdemands", Justification = "Reviewed. Ok to suppress")]
        private void CommitClosure()
        {
            // Sends the frame id to update the entity lock state. Teardown continues only if both
            // the invocation and its Result are non-null; garbage collection is induced either
            // way.
            CommandInvocation invocation = DomainObjectService.ExecuteCommand(new UpdateEntityIsLocked() { FrameId = this.FrameId.ToString() });

            // if the operation has succeeded, continue closing
            if ((invocation != null) && (invocation.Result != null))
            {
                ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture, "COMMIT {0}#{1}", InternalName, this.GetHashCode());

                if (Content != null)
                {
                    Content.PropertyChanged -= this.ContentOnPropertyChanged;
                    Content.Dispose();
                }

                if (frameSession != null && ownsFrameSession)
                {
                    frameSession.Dispose();
                }

                if (Closed != null)
                {
                    Closed(this, new EventArgs());
                }

                // Remove from Workspace
                owner = null;
                FramesManager.UnregisterFrame(FrameId);
                this.Dispose();
                // Set last, after Closed handlers have run and Dispose has completed, so those
                // handlers still see IsClosed as false.
                IsClosed = true;
            }

            GarbageCollectionHelper.Induce(this.IsGcForced);
        }

        public void Show(int insertIndex = int.MaxValue)
        {
            // Places the frame in its current area at insertIndex, then selects and activates it.
            owner.AttachFrame(this, insertIndex);
            Activate();
        }

        public void Reload()
        {
            if (OnReload())
            {
                Content.Reload();

                // Content.Reload may close the frame. In that case inner workspaces are not
                // reloaded and Reloaded is not raised.
                if (!IsClosed)
                {
                    foreach (var workspace in innerWorkspaces)
                    {
                        workspace.ReloadWorkFrames();
                    }

                    if (Reloaded != null)
                    {
                        Reloaded(this, new EventArgs());
                    }
                }
            }
        }

        public IWorkspace CreateInnerWorkspace(string contentSharingGroup, bool enableGlobalDragDropListeners)
        {
            // Inner workspaces accept external drops but do not let items be dragged out or new
            // frames be created. Their last frame may be closed or dragged.
            var newSpace = new Workspace(contentSharingGroup)
                {
                    AllowItemDragOut = false,
                    AllowExternalItemDrop = true,
                    AllowNewFrameCreation = false,
                    AllowCloseLastFrame = true,
                    AllowDragLastFrame = true,
                    Owner = this,
                    EnableDragDropGlobalListeners = enableGlobalDragDropListeners
                };
            innerWorkspaces.Add(newSpace);

            // Keeps innerWorkspaces limited to open workspaces, so InnerWorkspaces, CanClose and
            // Reload only consider those.
            newSpace.Closed += (sender, args) => innerWorkspaces.Remove(sender as Workspace);

            return newSpace;
        }

        public virtual void LockUnlock(object lockContent)
        {
            Content.LockedContent = lockContent;
            // IsLocked is true for any non-null lock content, and null means unlocked.
            EventArgExtensions.RaiseEventWithCustomArgs(new LockedEventArgs { IsLocked = lockContent != null }, this, ref FrameLocked);
        }

        public void LockForViewing(object entity, string purpose)
        {
            var cmd = new SetViewFrameLock() { Target = entity, Purpose = purpose };
            DomainObjectService.ExecuteCommand(cmd);
        }
            
        public void LockForViewing(IEnumerable<Tuple<object, string>> entityList)
        {
            // Each (entity, purpose) tuple is passed as a single object in AllTargets rather than
            // being split into entity and purpose.
            var cmd = new MultitargetSetViewFrameLock() { AllTargets = entityList.Cast<object>().ToList() };
            DomainObjectService.ExecuteCommand(cmd);
        }

        public void ReleaseLockAfterViewing(object entity)
        {
            var cmd = new ReleaseViewFrameLock() {Target = entity};
            DomainObjectService.ExecuteCommand(cmd);
        }

        protected virtual bool OnClose()
        {
            // Nullable only because of the |= with args.Cancel. It starts as false, so with no
            // Closing handlers the method returns true.
            bool? result = false;

            if (this.Closing != null)
            {
                this.asyncClosureTasks.Clear();
                foreach (EventHandler<CancellableEventArgs> handler in this.Closing.GetInvocationList())
                {
                    // Each handler gets its own args. Example: H1 supplies a task, H2 cancels and
                    // H3 is never called. H1's task is queued, then the queue is cleared and false
                    // is returned.
                    var args = new CancellableEventArgs();
                    handler(this, args);
                    result |= args.Cancel;

                    if (result == true)
                    {
                        break;
                    }

                    if (args.ClosureTask != null)
                    {
                        this.asyncClosureTasks.Enqueue(args);
                    }
                }
            }

            // clear all closure tasks if closing is canceled
            if (result == true)
            {
                this.asyncClosureTasks.Clear();
            }

            return result != true;
        }

        protected virtual bool OnReload()
        {
            // Default behavior is that reloading is allowed
            bool? result = false;

            if (Reloading != null)
            {
                // Unlike OnClose, one args instance is shared by every handler, and closure tasks
                // set during reload are ignored.
                var args = new CancellableEventArgs();
                foreach (EventHandler<CancellableEventArgs> handler in Reloading.GetInvocationList())
                {
                    handler(this, args);
                    result |= args.Cancel;

                    if (result == true)
                    {
                        break;
                    }
                }
            }

            return result != true;
        }

        protected void OnClosed(EventArgs e)
        {
            var handler = this.Closed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        protected virtual void OnFrameLocked(LockedEventArgs e)
        {
            var handler = FrameLocked;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public void Activate()
        {
            owner.SelectFrame(this);
            IsActive = true;

            // The host is asked to bring the frame into view for every domain except "Runtime",
            // compared case-insensitively.
            if (!this.Domain.Equals("Runtime", StringComparison.OrdinalIgnoreCase))
            {
                ClientContext.Instance.Host.UiManager.BringFrameToView(FrameId);
            }
        }

        protected void OnActivated()
        {
            var handler = Activated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void ContentOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Keeps ViewTitle in step with Content.Title. Other content property changes are
            // ignored.
            if (propertyChangedEventArgs.PropertyName == "Title")
            {
                this.ViewTitle = Content.Title;
            }
        }

        internal void InvalidateCapabilities()
        {
            // Called when IsClosable changes, so the close command re-evaluates whether it can
            // execute.
            if (CloseCommand != null)
            {
                ((CloseWorkFrameWrapper)CloseCommand).InvalidateCanExecute();
            }
        }

        protected override void CleanUpmanagedResources()
        {
            RegisterForDragDrop = false;
            // Content is only released if it allows disposal; a session created by this frame is
            // disposed here too, after CommitClosure has already disposed it.
            if (Content.CanDispose)
            {
                Content = null;
            }
            if (ownsFrameSession)
            {
                frameSession.Dispose();
            }

            base.CleanUpmanagedResources();
        }

        public void HideFrame()
        {
            // Invoke runs synchronously on the UI thread. The frame is only detached from its
            // area, not closed or disposed.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                owner?.RemoveFrame(this);
            }));
        }

        #region Drag & Drop

        public void ClearFrameClosingEventHandlers()
        {
            
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () =>
                {
                    if (this.Closing != null)
                    {
                        // Handlers are stripped only once the frame is closed or closing, so a
                        // frame that is still open keeps its closing vetoes.
                        if ((this.IsClosed) || (this.IsClosing))
                        {
                            if (this.Closing.GetInvocationList().Length != 0)
                            {
                                foreach (EventHandler<CancellableEventArgs> handler in this.Closing.GetInvocationList())
                                {
                                    Closing -= handler;
                                }
                            }
                            Closing = null;
                        }

                    }
                });
            
        }

        /// <summary>
        /// Gets the data relative to the current element
        /// </summary>
        /// <param name="dragDropInformation">information that can be useful to extract drag data</param>
        /// <returns>data object containing relevant data</returns>
        public IDataObject GetData(DragDropInformation dragDropInformation)
        {
            // Wraps the frame itself, keyed by the DragDataContainer type, so drop targets can
            // recover the dragged frame.
            return new DataObject(typeof(DragDataContainer), new DragDataContainer(this));
        }
    
        #endregion

        #region ContextualHelp implementation

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Help is delegated to the content when it implements IContextualHelpProvider;
            // otherwise there is no help context.
            var helpProvider = this.Content as IContextualHelpProvider;
            if (helpProvider != null)
            {
                return helpProvider.GetHelpContext(item, invokeContext);
            }

            return null;
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Matches a tab with no help item whose header text equals this frame's title,
            // checking OriginalSource first and then Source.
            if ((item.OriginalSource is TabItem && item.HelpItem == null && this.ViewTitle == ((TabItem)item.OriginalSource).Header.ToString()) ||
                (item.Source is TabItem && item.HelpItem == null && this.ViewTitle == ((TabItem)item.Source).Header.ToString()))
            {
                return true;
            }
            return false;
        }

        #endregion

    }
}
