/*
 * Creates and tracks the application's main windows and decides which one is primary. Each window
 * is a view from the factory paired with a MainViewFrameViewModel, and the two are kept in
 * parallel lists that are matched by reference. Logon events drive the workspace: a login opens a
 * start page and closes older frames, and a log-off closes every frame except the start page and
 * every non-primary window. Preview mouse and key handlers on the first window end contextual help
 * mode. Window closing can be deferred to a background task. When the branding reports the Lite
 * product, the last activated window is also tracked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using JaldeMex.ProcessExpert.ClientEssentials.Authentication;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.Services;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.AuditTrail;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Interfaces;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.ExceptionHandler;
using JaldeMex.ProcessExpert.ExceptionHandler.Settings;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Utilities;
using JaldeMex.ProcessExpert.FoundationEssentials.EventArgs;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using System.Diagnostics.CodeAnalysis;

using Branding = JaldeMex.ProcessExpert.Branding;
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using Application = System.Windows.Application;

    public class GuiManager : IGuiManager
    {
        private const short Win10TaskBarHeight = 26;
        /// <summary>
        /// Every window created here adds one view to this list and its view model to
        /// mainFrameViewModels. Lookups such as PrimaryWindow match a view to its model through
        /// view.ViewModel.
        /// </summary>
        private readonly IList<IMainViewFrame> mainFrameViews = new List<IMainViewFrame>();
        private readonly IList<MainViewFrameViewModel> mainFrameViewModels = new List<MainViewFrameViewModel>();
        private readonly IMainViewFrameFactory mainViewFrameFactory;
        private readonly IClientHost svcHub;
        /// <summary>
        /// This is a local mirror of contextual help mode. It is set by ContextualHelpLaunching and
        /// cleared by the mouse and key handlers, separately from
        /// ContextualHelpService.ContextualHelpMode.
        /// </summary>
        private bool contextualHelpMode;
        /// <summary>
        /// This flag is true once the current help cycle has already been ended by a click.
        /// ContextualHelpLaunching sets it back to false.
        /// </summary>
        private bool flagResetted;
        /// <summary>
        /// This holds the window most recently built by CreateMainWindow, or the window promoted to
        /// primary in WindOnClosed. CreateMainWindowFullScreen does not change it.
        /// </summary>
        private IMainViewFrame mainFrameView;
        private IViewFrame startPageFrame;
        private Timer showOpenInNewWindowTimer;
        private Window lastActiveWindow;
        private bool enableLastActiveWindowTracking;

        /// <summary>
        /// The logon service must implement IClientLogonService, because the direct casts below
        /// throw otherwise.
        /// </summary>
        public GuiManager(IClientHost host, IMainViewFrameFactory factory)
        {
            this.svcHub = host;
            this.mainViewFrameFactory = factory;
            ((IClientLogonService)host.LogonService).LoginSucceededEventHandler += this.LoginSucceeded;
            ((IClientLogonService)host.LogonService).LockEventHandler += this.UserLocked;
            ((IClientLogonService)host.LogonService).LogOffEventHandler += this.LoggedOffUser;
            ((IClientLogonService)host.LogonService).UnLockEventHandler += this.UserUnlocked;
            // Tracking of the last active window is turned on only when the branding mapper
            // reports the Lite product. The flag is read once, in the constructor.
            this.enableLastActiveWindowTracking = Branding.BrandingResourceMapper.IsInstalledProductLite;
        }

        /// <summary>
        /// Both lock and unlock only ask the current main view to recompute what its workspace
        /// shows.
        /// </summary>
        private void UserLocked(object sender, EventArgs e)
        {
            this.mainFrameView.SetWorkspaceVisibility();
        }

        private void UserUnlocked(object sender, EventArgs e)
        {
            this.mainFrameView.SetWorkspaceVisibility();
        }

        /// <summary>
        /// When the user is really logged off, every frame except the start page is asked to close.
        /// TryClose may leave a frame open. After that, every non-primary window is removed and
        /// closed.
        /// </summary>
        private void LoggedOffUser(object sender, LogOffEventArgs e)
        {
            if (e.IsLoggedOff)
            {
                // close all the previous dashboard frames
                foreach (IViewFrame frame in FramesManager.GetAllFrames())
                {
                    if (frame != this.startPageFrame)
                    {
                        frame.TryClose();
                    }
                }

                // remove and close all but the main main window
                var windows = new List<IMainViewFrame>();
                // The loop removes items from mainFrameViews, so it walks over a copy. Removing
                // items from a List while a foreach runs over it throws.
                windows.AddRange(this.mainFrameViews);
                foreach (IMainViewFrame window in windows)
                {
                    if (!window.ViewModel.IsPrimary)
                    {
                        // The window is removed from the list before it closes. The later Remove
                        // call in WindOnClosed then finds nothing to remove and changes nothing.
                        this.mainFrameViews.Remove(window);
                        SystemCommands.CloseWindow(window.Window);
                    }
                }

                this.PrimaryWindow.SetWorkspaceVisibility();
            }
        }

        /// <summary>
        /// After a login, a start page is opened in the first work area of the primary window's
        /// default workspace. If no provider supplies one, the method only refreshes visibility and
        /// leaves the existing frames open. Otherwise the page loads its data if needed, and all
        /// other frames are asked to close.
        /// </summary>
        private void LoginSucceeded(object sender, LogOnEventArgs e)
        {
            if (this.PrimaryWindow != null)
            {
                var workArea = this.PrimaryWindow.ViewModel.DefaultWorkspace.FirstOrDefaultWorkArea;
                this.startPageFrame = OpenStartPage(workArea, this.svcHub.ExecutionDomain);

                if (this.startPageFrame == null)
                {
                    this.mainFrameView.SetWorkspaceVisibility();
                    return;
                }

                if (!this.startPageFrame.IsLoaded)
                {
                    this.startPageFrame.LoadData();
                }

                // close all the previous dashboard frames
                foreach (IViewFrame frame in FramesManager.GetAllFrames())
                {
                    if (frame != this.startPageFrame)
                    {
                        frame.TryClose();
                    }
                }

                this.mainFrameViews.FirstOrDefault(x => x.ViewModel.IsPrimary).SetWorkspaceVisibility();
            }
        }

        /// <summary>
        /// The first view model flagged IsPrimary is found first, and then the view that holds that
        /// same model instance.
        /// </summary>
        public IMainViewFrame PrimaryWindow
        {
            get
            {
                var vm = this.mainFrameViewModels.FirstOrDefault(v => v.IsPrimary == true);
                return this.mainFrameViews.FirstOrDefault(w => w.ViewModel == vm);
            }
        }

        public IViewFrame FrameToActivateAfterDropOnAnotherWindow { get; set; }

        public IEnumerable<IWorkspace> AllWorkspaces()
        {
            return this.mainFrameViewModels.Select(f => f.DefaultWorkspace);
        }

        /// <summary>
        /// The first window is built here. It becomes primary because no view model exists yet. It
        /// is shown in the normal state and gets the preview handlers. Windows created later by
        /// OpenMainViewFrame do not get these handlers from this class.
        /// </summary>
        public void Initialize()
        {
            this.CreateMainWindow();
            this.mainFrameView.Window.WindowState = WindowState.Normal;
            this.mainFrameView.Window.Show();
            this.mainFrameView.Window.PreviewKeyDown += this.WindowPreviewKeyDown;
            this.mainFrameView.Window.PreviewMouseDown += this.WindowPreviewMouseDown;
            this.mainFrameView.Window.PreviewMouseUp += this.WindowPreviewMouseUp;
            this.mainFrameView.ActivateThis();

            ContextualHelpService.ContextualHelpStarted += this.ContextualHelpLaunching;
        }

        /// <summary>
        /// The pressed element's DataContext is checked to see whether it is a ClientCommand. If
        /// the press is on the contextual help command itself and the cycle is not yet ended, the
        /// cycle is marked ended and local help mode is turned off. If help mode is on and the
        /// press is on a non-command element outside the parameter filter editor, the cycle is
        /// marked ended but local help mode stays on.
        /// </summary>
        private void WindowPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var cmdSender = e.OriginalSource is FrameworkElement ?
                ((FrameworkElement)e.OriginalSource).DataContext as ClientCommand : null;

            if (!this.flagResetted && cmdSender != null &&
                cmdSender.Name == TextResources.ToolTipContextualHelp)
            {
                this.flagResetted = true;
                this.contextualHelpMode = false;
            }
            else if (this.contextualHelpMode &&
                     cmdSender == null)
            {
                if (!(e.OriginalSource is FrameworkElement && (IsSourceParameterFilter((FrameworkElement)e.OriginalSource))))
                {
                    this.flagResetted = true;
                }
            }
        }

        private void ContextualHelpLaunching(object sender, EventArgs e)
        {
            this.contextualHelpMode = true;
            this.flagResetted = false;
        }

        /// <summary>
        /// While local help mode is on and not yet ended, a release on anything other than the help
        /// command is consumed and ends local help mode. So is a release on the help command that
        /// sits inside the parameter filter editor. Separately, whenever the service's help mode is
        /// on, the release turns it off, shows the default help file, restores the cursor, and is
        /// consumed.
        /// </summary>
        private void WindowPreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.OriginalSource is FrameworkElement)
            {
                var cmdSender = ((FrameworkElement)e.OriginalSource).DataContext as ClientCommand;
                if (this.contextualHelpMode && !this.flagResetted)
                {
                    bool resetRequired = false;
                    
                    if (cmdSender == null ||
                        cmdSender.Name != TextResources.ToolTipContextualHelp)
                    {
                        resetRequired = true;
                    }
                    else if (IsSourceParameterFilter((FrameworkElement)e.OriginalSource))
                    {
                        resetRequired = true;
                    }
                    
                    if (resetRequired)
                    {
                        e.Handled = true;
                        this.contextualHelpMode = false;
                        this.flagResetted = true;
                    }
                }
            }

            if (ContextualHelpService.ContextualHelpMode)
            {
                ContextualHelpService.ContextualHelpMode = false;
                ContextualHelpService.ShowDefaultHelpFile();
                Mouse.OverrideCursor = null;
                this.contextualHelpMode = false;
                this.flagResetted = true;
                e.Handled = true;
            }
        }

        //After Double Clicking the Parameter Filter frame content was not getting reset. This functino help to resolve the issue
        private static bool IsSourceParameterFilter(FrameworkElement element)
        {
            // The result is true when some visual ancestor is a Label named
            // "EditorParameterFilter".
            bool isSourceParameterFilter = false;
            if(element.FindVisualAncestorOfTypeByName<System.Windows.Controls.Label>("EditorParameterFilter") != null)
            {
                isSourceParameterFilter = true;
            }
            return isSourceParameterFilter;
        }

        /// <summary>
        /// Escape leaves contextual help mode the same way a mouse release does, but it does not
        /// open the default help file.
        /// </summary>
        private void WindowPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape && ContextualHelpService.ContextualHelpMode)
            {
                ContextualHelpService.ContextualHelpMode = false;
                Mouse.OverrideCursor = null;
                this.contextualHelpMode = false;
                this.flagResetted = true;
                e.Handled = true;
            }
        }

        /// <summary>
        /// The host's extensions registered with FrameContentType GuiManager are filtered to
        /// IStartPageProvider. The first provider, in the order the extensions are returned, that
        /// accepts the domain creates the page. The result is null when no provider matches.
        /// </summary>
        public static IViewFrame OpenStartPage(IWorkArea area, ClientType domain)
        {
            IViewFrame startPageFrame = null;
            List<IStartPageProvider> providers =
                ClientContext.Instance.Host.AppExtension.GetExtensions(m => m.FrameContentType == typeof(GuiManager))
                    .OfType<IStartPageProvider>()
                    .ToList();

            if (providers.Count > 0)
            {
                IStartPageProvider provider = providers.FirstOrDefault(e => e.CanProvideStartPage(domain));
                if (provider != null)
                {
                    startPageFrame = provider.CreateStartPage(area, domain);
                }
            }

            return startPageFrame;
        }

        public static void DispatchUiAction(Action method)
        {
            if (method != null)
            {
                // The action is queued at Background priority and the call returns at once without
                // waiting for it. A null action is ignored.
                Application.Current.Dispatcher.BeginInvoke(method, System.Windows.Threading.DispatcherPriority.Background, (object[])null);
            }
        }

        /// <summary>
        /// The page is swapped for a placeholder ImageFrame at the same index in its work area. The
        /// placeholder shows the capture and the message. The page is then moved as the start page
        /// into a new full-screen window, and the new window's view model keeps the original
        /// workspace and the placeholder.
        /// </summary>
        public IMainViewFrameViewModel OpenMainViewFrameFullScreen(
            IViewFrame page,
            string message,
            ImageSource capture,
            Size originalSize,
            Size minimalSize)
        {
            var imageFrame =
                new WorkFrame(
                    new FrameCreationParameters(
                        page.System,
                        page.Domain,
                        typeof(ImageFrame).FullName,
                        typeof(ImageFrame),
                        null,
                        () => new ImageFrame(capture, message))) { ViewTitle = page.ViewTitle, IconResourceKey = page.IconResourceKey, IsClosable = page.IsClosable };

            // lock frame
            imageFrame.Closing += (sender, args) =>
                {
                    // Every close request on the placeholder is cancelled, and the message is
                    // given as the reason. The placeholder therefore stays until its owner
                    // replaces it.
                    args.Cancel = true;
                    args.Message = message;
                };

            // The page must be a WorkFrame, because the cast throws otherwise. The placeholder is
            // inserted before the page is removed, so page.Index still holds the page's current
            // position.
            var currentFrame = (WorkFrame)page;
            currentFrame.WorkArea.InsertAt(page.Index, imageFrame);

            page.Owner.RemoveFrame(page);

            var windowFrame = this.CreateMainWindowFullScreen(currentFrame.WorkArea.Workspace, imageFrame);
            // The window starts at the size of the primary screen's working area, which leaves out
            // the taskbar.
            windowFrame.Window.Width = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width;
            windowFrame.Window.Height = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height;
            
            // limit size as task bar will be visible
            windowFrame.Window.MaxHeight = SystemParameters.WorkArea.Height + 12;
            // The max size is the work area plus 12. The min size is minimalSize plus 24, so a
            // minimalSize of 800x600 gives a minimum of 824x624.
            windowFrame.Window.MaxWidth = SystemParameters.WorkArea.Width + 12;
            windowFrame.Window.MinWidth = minimalSize.Width + 24;
            windowFrame.Window.MinHeight = minimalSize.Height + 24;
            windowFrame.ViewModel.OpenStartPage(page);
            windowFrame.Window.Show();
            page.Activate();

            return windowFrame.ViewModel;
        }

        [SuppressMessage(
            "Microsoft.Mobility",
            "CA1601:DoNotUseTimersThatPreventPowerStateChanges",
            Justification = "Supression is OK here, since we dont expect the delay to be greater than 500 milli seconds.")]
        public IMainViewFrameViewModel OpenMainViewFrame(IViewFrame startPage)
        {
            MainViewFrameViewModel viewModel = null;

            // hide main window until start page is prepared
            if (startPage != null)
            {
                var newMainFrameView = this.CreateMainWindow();
                if (newMainFrameView != null)
                {
                    viewModel = (MainViewFrameViewModel)newMainFrameView.ViewModel;
                    viewModel.OpenStartPage(startPage);
                    viewModel.CanUseSplitter = false;
                    viewModel.SplitHeight = 0;

                    // Each call replaces the field with a new timer. Setting AutoReset to false
                    // makes Elapsed fire only once.
                    this.showOpenInNewWindowTimer = new Timer(500);
                    this.showOpenInNewWindowTimer.Elapsed += this.TimerOpenNewWindowElapsed;
                    this.showOpenInNewWindowTimer.Enabled = true;
                    this.showOpenInNewWindowTimer.AutoReset = false;
                    this.showOpenInNewWindowTimer.Start();

                    startPage.Activate();
                }
            }

            return viewModel;
        }

        /// <summary>
        /// Elapsed runs on a thread-pool thread, so showing the window is marshalled to the UI
        /// thread. The window shown is whatever mainFrameView refers to when the timer fires.
        /// </summary>
        private void TimerOpenNewWindowElapsed(object sender, ElapsedEventArgs e)
        {
            Application.Current.Dispatcher.Invoke(
                () =>
                {
                    if (this.mainFrameView != null)
                    {
                        this.mainFrameView.Window.Show();
                    }
                    return; 
                });
        }

        /// <summary>
        /// The window owning the frame is restored if it was minimized and then activated. Nothing
        /// happens if no owner window is found.
        /// </summary>
        public void BringFrameToView(Guid frameId)
        {
            var w = this.GetFrameOwnerWindow(frameId);
            if (w != null)
            {
                if (w.WindowState == WindowState.Minimized)
                {
                    w.WindowState = WindowState.Normal;
                }

                w.Activate();
            }
        }

        public void ReloadAllFrames()
        {
            foreach (var vm in this.mainFrameViewModels)
            {
                vm.Reload();
            }
        }

        public IEnumerable<IViewFrame> GetFramesBySystem(string system)
        {
            return this.mainFrameViewModels.SelectMany(v => v.GetFramesBySystem(system));
        }

        /// <summary>
        /// All view models are force-closed first, then the views are closed. After that both lists
        /// are cleared and the timer reference is dropped.
        /// </summary>
        public void Shutdown()
        {
            foreach (var vm in this.mainFrameViewModels)
            {
                vm.ForceClose();
            }

            foreach (var v in this.mainFrameViews)
            {
                v.Close();
            }

            this.mainFrameViewModels.Clear();
            this.mainFrameViews.Clear();

            this.showOpenInNewWindowTimer = null;
        }

        public bool TryShutdown()
        {
            bool canShutdown = false;
            // Shutdown happens only if every view model agrees it can close. With no windows at
            // all, All returns true.
            if (this.mainFrameViewModels.All(w => w.CanClose()))
            {
                this.Shutdown();
                canShutdown = true;
            }
            return canShutdown;
        }

        /// <summary>
        /// The owner falls back to the primary window when no view model owns the frame. The views
        /// are cast to Window, so the result is null if a view is not a Window. As a side effect, a
        /// lockable owner gets its lock state and lock text from the current logon state.
        /// </summary>
        public Window GetFrameOwnerWindow(Guid frameId)
        {
            var frameOwnerWindow = this.PrimaryWindow as Window;

            var vm = this.mainFrameViewModels.FirstOrDefault(v => v.OwnsFrame(frameId));
            if (vm != null)
            {
                frameOwnerWindow = this.mainFrameViews.FirstOrDefault(w => w.ViewModel == vm) as Window;
            }

            var service = ClientContext.Instance.Host.LogonService as IClientLogonService;
            if (service != null)
            {
                var lockable = frameOwnerWindow as ILockable;
                if (lockable != null)
                {
                    lockable.IsScreenLocked = service.CurrentState == AccessState.Locked;
                    lockable.LockText = TextResources.AuthenticationLockText;
                }
            }

            return frameOwnerWindow;
        }

        /// <summary>
        /// This does the same lookup as GetFrameOwnerWindow, but it returns the view itself and
        /// leaves the lock state untouched.
        /// </summary>
        public IMainViewFrame GetFrameOwnerFrame(Guid frameId)
        {
            var frameOwnerWindow = this.PrimaryWindow;

            var vm = this.mainFrameViewModels.FirstOrDefault(v => v.OwnsFrame(frameId));
            if (vm != null)
            {
                frameOwnerWindow = this.mainFrameViews.FirstOrDefault(w => w.ViewModel == vm);
            }

            return frameOwnerWindow;
        }

        /// <summary>
        /// The result is true as soon as one frame whose content implements ISalvage reports
        /// unsaved changes. Frames with other content are skipped, and no frames gives false.
        /// </summary>
        public bool IsUnsavedChanges()
        {
            bool hasUnsavedChanges = false;

            var frames = FramesManager.GetAllFrames();
            foreach (var viewFrame in frames)
            {
                var content = viewFrame.Content as ISalvage;
                if (content != null)
                {
                    hasUnsavedChanges = content.IsUnsavedChanges;

                    if (hasUnsavedChanges)
                    {
                        break;
                    }
                }
            }

            return hasUnsavedChanges;
        }

        public bool IsAnyModalDialogOpened()
        {
            return ClientContext.Instance.Host.MessageService.IsActiveModalDialogs()
                   || SystemDialogCloser.IsAnyDialogOpen();
        }

        /// <summary>
        /// The frame named "Notification" is looked up, and its NotificationPanelViewModel content
        /// is searched for an in-progress item. The item must come from this host name and this
        /// terminal session, so progress on other machines or sessions does not count.
        /// </summary>
        public bool IsAnyNotificationInProgress()
        {
            var isAnyNotificationInProgress = false;

            var machineName = Dns.GetHostName();
            var terminalSessionId = ClientContext.Instance.Host.CommunicationObject.Session.TerminalSessionId;

            // get the notification frame
            var auditTrailFrame =
                FramesManager.GetAllFrames().FirstOrDefault(f => f.InternalName == "Notification");

            // if found
            if (auditTrailFrame != null)
            {
                // get the notification panel view model
                var viewModel = auditTrailFrame.Content as NotificationPanelViewModel;
                if (viewModel != null)
                {
                    // find notification in progress
                    var notif =
                        viewModel.Collection.FirstOrDefault(
                            n =>
                                n.State == TrailState.InProgress && n.MachineName == machineName &&
                                n.TerminalSessionID == terminalSessionId);

                    if (notif != null)
                    {
                        isAnyNotificationInProgress = true;
                    }
                }
            }

            return isAnyNotificationInProgress;
        }

        /// <summary>
        /// The close is refused when the view model reports it cannot close. Otherwise the view
        /// model is asked to close.
        /// </summary>
        private void WindOnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture, "WindOnClosing {0}", sender.GetHashCode());
            var win = sender as IMainViewFrame;
            if (win != null)
            {
                var vm = (MainViewFrameViewModel)win.ViewModel;
                if (!vm.CanClose())
                {
                    cancelEventArgs.Cancel = true;
                    return;
                }

                HandleWindowClose(cancelEventArgs, win, vm);
            }
        }

        /// <summary>
        /// The window close is cancelled when the view model did not close or is closing
        /// asynchronously. For asynchronous closing, a long-running task runs the success callback,
        /// which closes the window again later. Any exception from that task is flattened and
        /// passed to the exception handler.
        /// </summary>
        private static void HandleWindowClose(CancelEventArgs cancelEventArgs, IMainViewFrame mainFrame, MainViewFrameViewModel vm)
        {
            var result = vm.Close();
            
            if (!result.IsClosed || result.IsAsyncClosing)
            {
                cancelEventArgs.Cancel = true;
            }

            // execute long running operation on background
            if (result.IsAsyncClosing)
            {
                var closingTask = new Task(() => result.ExecuteOnSuccess(() =>
                    {
                        ClientContext.Instance.Logger.Trace(CultureInfo.InvariantCulture, "Calling MainViewFrame.Close()");
                        mainFrame.Close();
                    }), TaskCreationOptions.LongRunning);

                closingTask.ContinueWith(
                    task =>
                    {
                        if (task.Exception != null)
                        {
                            ClientContext.Instance.ExceptionHandler.Handle(task.Exception.Flatten());
                        }
                    });

                closingTask.Start();
            }
        }

        private void WindOnClosed(object sender, EventArgs eventArgs)
        {
            var win = sender as IMainViewFrame;
            if (win != null)
            {
                var vm = (MainViewFrameViewModel)win.ViewModel;

                // If the closed window was primary and others remain, the first remaining one
                // becomes primary and the new mainFrameView.
                this.mainFrameViews.Remove(win);

                if (win.ViewModel.IsPrimary && this.mainFrameViews.Count > 0)
                {
                    this.mainFrameViews.First().ViewModel.IsPrimary = true;
                    this.mainFrameView = this.mainFrameViews.First(); 
                }

                this.mainFrameViewModels.Remove(vm);
                vm.ForceClose();

                // Closing the last window shuts down the whole application with exit code 0.
                if (this.mainFrameViews.Count == 0)
                {
                    Application.Current.Shutdown(0);
                }
                else if (win.ViewModel.IsPrimary)
                {
                    this.mainFrameViews[0].ViewModel.IsPrimary = true;
                }

                // A frame dropped onto another window is activated once the source window has
                // closed, and it is then cleared so it is activated only once.
                if (this.FrameToActivateAfterDropOnAnotherWindow != null)
                {
                    this.FrameToActivateAfterDropOnAnotherWindow.Activate();
                    this.FrameToActivateAfterDropOnAnotherWindow = null;
                }
            }

            if (this.lastActiveWindow != null)
            {
                var currentWindow = sender as Window;
                // The Uids compared here are the GUIDs set in WindowActivateInit. They are matched
                // so that a closed window is never returned as the last active window.
                if (currentWindow != null && this.lastActiveWindow.Uid.Equals(currentWindow.Uid))
                {
                    this.lastActiveWindow.Activated -= this.OnWindowActivated;
                    this.lastActiveWindow = null;
                }
            }
        }

        /// <summary>
        /// When a view model closes on its own, its window is closed too. The null check skips the
        /// case where no view holds that model.
        /// </summary>
        private void MainFrameViewModelOnClosed(object sender, EventArgs eventArgs)
        {
            var mainFrame = this.mainFrameViews.FirstOrDefault(v => v.ViewModel == sender);
            mainFrame?.Window.Close();
        }

        private IMainViewFrame CreateMainWindow()
        {
            // Every call replaces mainFrameView with the newly created view.
            this.mainFrameView = this.mainViewFrameFactory.CreateMainViewFrame();

            var viewModel = new MainViewFrameViewModel(this.svcHub);

            this.mainFrameViews.Add(this.mainFrameView);

            // Only the very first view model becomes primary. The window from Initialize gets the
            // flag, and windows from OpenMainViewFrame do not.
            if (this.mainFrameViewModels.Count == 0)
            {
                viewModel.IsPrimary = true;
                
            }
            this.mainFrameViewModels.Add(viewModel);

            this.mainFrameView.Initialize(viewModel);
            viewModel.Closed += this.MainFrameViewModelOnClosed;

            this.mainFrameView.Window.Closed += this.WindOnClosed;
            this.mainFrameView.Window.Closing += this.WindOnClosing;

            this.WindowActivateInit(this.mainFrameView);

            return this.mainFrameView;
        }

        /// <summary>
        /// This works like CreateMainWindow, but it uses a FullScreenMainViewFrame model, centers
        /// the window, and leaves mainFrameView unchanged.
        /// </summary>
        private IMainViewFrame CreateMainWindowFullScreen(Workspace originalWorkspace,
            WorkFrame replacementFrame)
        {
            var newMainViewFrame = this.mainViewFrameFactory.CreateMainViewFrame();

            newMainViewFrame.Window.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            var viewModel = new FullScreenMainViewFrame(this.svcHub, originalWorkspace, replacementFrame);

            this.mainFrameViews.Add(newMainViewFrame);

            if (this.mainFrameViewModels.Count == 0)
            {
                viewModel.IsPrimary = true;
            }

            this.mainFrameViewModels.Add(viewModel);

            newMainViewFrame.Initialize(viewModel);
            viewModel.Closed += this.MainFrameViewModelOnClosed;

            newMainViewFrame.Window.Closed += this.WindOnClosed;
            newMainViewFrame.Window.Closing += this.WindOnClosing;

            this.WindowActivateInit(newMainViewFrame);

            return newMainViewFrame;
        }

        private void WindowActivateInit(IMainViewFrame viewFrame)
        {
            if (this.enableLastActiveWindowTracking)
            {
                // A fresh GUID Uid gives each tracked window an identity that WindOnClosed can
                // compare.
                viewFrame.Window.Uid = Guid.NewGuid().ToString();
                viewFrame.Window.Activated += this.OnWindowActivated;
            }
        }

        private void OnWindowActivated(object sender, EventArgs e)
        {
            var calledWindow = sender as Window;

            if (calledWindow != null)
            {
                this.lastActiveWindow = calledWindow;
            }
        }
        
        /// <summary>
        /// Gets the last active window only if product is Lite, otherwise returns null.
        /// </summary>
        public Window GetLastActiveWindow()
        {
            // The field stays null when tracking is off, and it is cleared when the tracked window
            // closes.
            return this.lastActiveWindow;
        }
    }
}
