/*
 * View model for a main window that holds a global workspace and a notification workspace. It
 * forwards the host's login events with itself as sender and exposes the splitter state for
 * binding. Frame opening, lookup and ownership are delegated to the global workspace. TryClose
 * asks both workspaces before closing. Close closes both and marks this item closed once their
 * combined result succeeds, while ForceClose closes whatever is still open without asking.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.FoundationEssentials.EventArgs;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    internal class MainViewFrameViewModel : ToggleStateItem, IMainViewFrameViewModel
    {
        #region Fields

        private double splitHeight;
        private bool canUseSplitter;

        #endregion

        #region Constructor

        /// <summary>
        /// New frames may be created in either workspace only when the host runs in the Engineering
        /// domain. Closing either workspace closes this item through the base Close, which does not
        /// go through this class's Close override.
        /// </summary>
        public MainViewFrameViewModel(IClientHost host)
        {
            this.MainWorkspace = new Workspace("Global")
            {
                AllowDragLastFrame = true,
                AllowNewFrameCreation = host.ExecutionDomain == ClientType.Engineering
            };
            this.NotificationPanel = new Workspace("Notification")
            {
                AllowDragLastFrame = false,
                EnableDragDropGlobalListeners = false,
                AllowNewFrameCreation = host.ExecutionDomain == ClientType.Engineering
            };
            this.SvcHub = host;
            this.NotificationPanel.Closed += (sender, args) => base.Close();
            this.MainWorkspace.Closed += (sender, args) => base.Close();
            host.LoginSucceeded += this.OnLoginSucceeded;
            host.LoginFailed += this.OnLoginFailed;
        }

        #endregion

        #region Events

        public event EventHandler LoginSucceeded;

        public event EventHandler LoginFailed;

        public event EventHandler<Utilities.WindowStateChangedEventArgs> HostWindowStateChanged;

        #endregion

        #region Properties

        public IWorkspace DefaultWorkspace
        {
            get
            {
                return this.MainWorkspace;
            }
        }

        internal Workspace MainWorkspace { get; private set; }

        internal Workspace NotificationPanel { get; private set; }

        public IWorkspace NotificationWorkspace
        {
            get
            {
                return this.NotificationPanel;
            }
        }

        [RaisePropertyChanged]
        public double SplitHeight
        {
            get
            {
                return this.splitHeight;
            }
            set
            {
                // Change notification fires only when the value actually differs.
                if (this.splitHeight != value)
                {
                    this.splitHeight = value;
                    this.RaiseViewModelPropertyChanged("SplitHeight");
                }
            }
        }

        /// <summary>
        /// Unlike the neighbouring properties, NotificationOpen raises no change notification.
        /// </summary>
        public bool NotificationOpen { get; set; }

        [RaisePropertyChanged]
        public bool CanUseSplitter
        {
            get
            {
                return this.canUseSplitter;
            }
            set
            {
                if (this.canUseSplitter != value)
                {
                    this.canUseSplitter = value;
                    this.RaiseViewModelPropertyChanged("CanUseSplitter");
                }
            }
        }

        public bool IsPrimary { get; set; }

        public IClientHost SvcHub { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Re-raises the event with this view model as sender and passes the host's LogOnEventArgs
        /// through as its arguments.
        /// </summary>
        private void OnLoginSucceeded(object sender, LogOnEventArgs e)
        {
            EventHandler handler = this.LoginSucceeded;
            if (handler != null) handler(this, e);
        }

        private void OnLoginFailed(object sender, EventArgs e)
        {
            EventHandler handler = this.LoginFailed;
            if (handler != null) handler(this, e);
        }

        #region ICloseable implementation

        /// <summary>
        /// Check for close eligibility
        /// </summary>
        /// <returns></returns>
        public override bool CanClose()
        {
            // Both workspaces must agree. The notification panel is asked only when the main
            // workspace allows closing, because && short-circuits.
            return this.MainWorkspace.CanClose() && this.NotificationPanel.CanClose();
        }

        /// <summary>
        /// Force Close So View Can Remain Executing
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Generic catch is required here")]
        public void ForceClose()
        {
            // Returns at once when both workspaces are already closed. Exceptions from any close
            // step go to the client exception handler at high severity instead of propagating, so
            // a failure can leave this item not marked closed.
            if (this.MainWorkspace.IsClosed && this.NotificationWorkspace.IsClosed)
            {
                return;
            }
            try
            {
                if (!this.MainWorkspace.IsClosed)
                {
                    this.MainWorkspace.Close();
                }
                if (!this.NotificationWorkspace.IsClosed)
                {
                    this.NotificationPanel.Close();
                }
                base.Close();
            }
            catch (Exception exception)
            {
                ClientContext.Instance.ExceptionHandler.Handle(exception, ExceptionHandler.ExceptionSeverity.High);
            }
        }

        /// <summary>
        /// Call to close item, will Check CanClose
        /// </summary>
        /// <returns></returns>
        public override ClosureResult TryClose()
        {
            // Check if we are in the midst of closing
            ClosureResult closingResult = new ClosureResult(this);
            // An item already closing gets a fresh result without another CanClose check or a
            // second close.
            if (this.IsClosing)
            {
                return closingResult;
            }
            
            //check closing validation
            if (this.CanClose())
            {
                // check async subworkspace operation
                closingResult.AttachInner(this.Close());
            }
            else
            {
                closingResult.CancelClosure();
            }
            return closingResult;
        }

        /// <summary>
        /// This closes the item.
        /// </summary>
        internal override ClosureResult Close()
        {
            // Both workspace closes start at once and their results are attached as inner results.
            // CommitClosure marks this item closed, raises Closed and disposes it, and it is
            // registered through ExecuteOnSuccess, so it depends on how the combined result
            // completes.
            ClosureResult closingResult = new ClosureResult(this);
            // Check if we are in the midst of closing
            if (this.IsClosing)
            {
                return closingResult;
            }
            
            closingResult.BeginClosure();
            closingResult.AttachInner(new List<ClosureResult> { this.MainWorkspace.Close(), this.NotificationPanel.Close() });
            closingResult.ExecuteOnSuccess(this.CommitClosure);
            return closingResult;
        }

        /// <summary>
        /// Committed closure
        /// </summary>
        private void CommitClosure()
        {
            base.Close();
        }
        #endregion

        /// <summary>
        /// Open the start page for main view frame
        /// </summary>
        /// <param name="startPageParameters"></param>
        public IViewFrame OpenStartPage(FrameCreationParameters startPageParameters)
        {
            // Opens the frame in the global workspace's first-or-default work area and returns the
            // created frame.
            return this.MainWorkspace.FirstOrDefaultWorkArea.OpenFrame(startPageParameters);
        }

        public void Reload()
        {
            this.MainWorkspace.ReloadWorkFrames();
            this.NotificationPanel.ReloadWorkFrames();
        }

        /// <summary>
        /// Only the global workspace is searched, so frames in the notification panel are not
        /// listed.
        /// </summary>
        public IEnumerable<IViewFrame> GetFramesBySystem(string system)
        {
            return this.MainWorkspace.GetFramesBySystem(system);
        }

        /// <summary>
        /// Ownership is checked against the global workspace only.
        /// </summary>
        public bool OwnsFrame(Guid frameId)
        {
            return this.MainWorkspace.OwnsWorkFrame(frameId);
        }

        /// <summary>
        /// Open the start page for main view frame
        /// </summary>
        /// <param name="frame"></param>
        public void OpenStartPage(IViewFrame frame)
        {
            // The frame must be a WorkFrame or the cast throws. It is added at position
            // int.MaxValue.
            this.MainWorkspace.AddWorkFrame((WorkFrame)frame, Int32.MaxValue);
        }
        /// <summary>
        /// Raises HostWindowStateChanged with this as sender when there are subscribers.
        /// </summary>
        public void OnHostWindowStateChanged(Utilities.WindowStateChangedEventArgs e)
        {
            if (HostWindowStateChanged != null) HostWindowStateChanged(this, e);
        }

        #endregion
    }
}
