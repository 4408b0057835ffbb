using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using Telerik.Windows.Controls.GridView;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ServiceCommunication;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.AuditTrail
{
    /// <summary>
    /// Class that represents Notification Panel View model
    /// </summary>
    public class NotificationPanelViewModel : FrameContent, IContextualHelpProvider
    {
        #region Fields
        /// <summary>
        /// Holds only root items; child items live in each root's Children collection. Guarded by
        /// lock(collection) in the notification and timer paths.
        /// </summary>
        private readonly JaldeMex.ProcessExpert.ClientEssentials.CustomCollections.SuspendableObservableCollection<NotificationItemViewModel> collection; //// "Items" collection
        private System.Timers.Timer elapsedTimeTimer;
        private int liveTrailsMaxLength; //// Maximum length in the service
        /// <summary>
        /// Counts roots plus children, so it is compared with liveTrailsMaxLength as one shared
        /// budget.
        /// </summary>
        private int currentLiveTrailsCount; //// Number of Live trails shown (including children)
        private readonly System.Collections.Generic.Dictionary<long, NotificationItemViewModel> rootLiveTrails; //// Collection of root Live Trails already added (sequence -> RootLiveTrails)
        /// <summary>
        /// Keyed by parent sequence, or -1 for the root list. Each collection here had
        /// notifications suspended by an add or remove and is resumed on the next timer tick.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<long, JaldeMex.ProcessExpert.ClientEssentials.CustomCollections.SuspendableObservableCollection<NotificationItemViewModel>> collectionToResume;
        private bool stopProcessingNotifications; //// Flag to break the processing loop in Notifications callback
        private bool isLiveTrailsQueryRunning; //// True if the query is running (avoid running simultaneously)
        private long lastSequence;
        /// <summary>
        /// Starts signalled, so notifications are not held back before the first query. It is reset
        /// while GetLiveTrails runs, and ProcessTrail waits on it.
        /// </summary>
        private ManualResetEvent getLiveTrailsEvent = new ManualResetEvent(true);
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationPanelViewModel"/> class.
        /// </summary>
        public NotificationPanelViewModel()
        {
            // Set the title bar text
            TitleBarText = MainWindowTextResources.TTxNotificationPanel;

            this.collection = new JaldeMex.ProcessExpert.ClientEssentials.CustomCollections.SuspendableObservableCollection<NotificationItemViewModel>();
            this.rootLiveTrails = new Dictionary<long, NotificationItemViewModel>();
            this.collectionToResume = new Dictionary<long, SuspendableObservableCollection<NotificationItemViewModel>>();
            // One-second tick that refreshes elapsed times and resumes suspended collections. It
            // stays disabled until the first query result arrives.
            this.elapsedTimeTimer = new System.Timers.Timer(1000d) { Enabled = false };
            this.elapsedTimeTimer.Elapsed += this.ElapsedTimeTimerOnTick;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the collection
        /// </summary>
        public JaldeMex.ProcessExpert.ClientEssentials.CustomCollections.SuspendableObservableCollection<NotificationItemViewModel> Collection
        {
            get { return this.collection; }
        }

        private bool rebind;
        /// <summary>
        /// Gets or sets a value indicating whether Rebind
        /// True will force a rebind in the UI
        /// </summary>
        [RaisePropertyChanged]
        public bool Rebind
        {
            get
            {
                return this.rebind;
            }

            set
            {
                if (this.rebind != value)
                {
                    this.rebind = value;
                    this.RaiseViewModelPropertyChanged("Rebind");
                }
            }
        }

        private bool showColumnHeaders;

        /// <summary>
        /// Gets or sets a value indicating whether when true shows the Grid Column headers in Notification Panel
        /// </summary>
        [RaisePropertyChanged]
        public bool ShowColumnHeaders
        {
            get
            {
                return this.showColumnHeaders;
            }

            set
            {
                if (this.showColumnHeaders != value)
                {
                    this.showColumnHeaders = value;
                    this.RaiseViewModelPropertyChanged("ShowColumnHeaders");
                }
            }
        }

        /// <summary>
        /// Gets the DateTimeOffsetClientAndServer
        /// </summary>
        internal TimeSpan DateTimeOffsetClientAndServer { get; private set; }
        #endregion

        #region Public and Overidden Methods
        /// <summary>
        /// Called when the View is about to be used
        /// </summary>
        public override void LoadDataContext()
        {
            //// Set Notification Panel close handler (when user closes (x) window or Tab Item)
            this.Owner.Closed += this.WorkFrameClosed;

            //// Unsubscribe if already Subscribed (due to reload of Notification panel)
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);

            //// Get the list of LiveTrails
            this.GetLiveTrails();

            //// Subscribe to LiveTrail
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<LiveTrail>(this);
        }

        /// <summary>
        /// Reloads the VM data
        /// </summary>
        public override void Reload()
        {
            try
            {
                //// Disable timer
                this.elapsedTimeTimer.Enabled = false;

                //// Stop notifications
                this.stopProcessingNotifications = true;

                //// Unsubscribe
                ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);

                //// Fetch the LiveTrails freshly from the query
                this.GetLiveTrails();

                //// Subscribe again
                ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<LiveTrail>(this);
            }
            finally
            {
                //// Enable processing notifications again
                this.stopProcessingNotifications = false;

                //// Enable timer
                this.elapsedTimeTimer.Enabled = true;
            }

            base.Reload();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Cleans the collections.
        /// </summary>
        private void CleanCollections()
        {
            this.currentLiveTrailsCount = 0;
            this.collection.ForEach(item =>
                                        {
                                            item.Children.ForEach(child => child.Dispose());
                                            item.Children.Clear();
                                            item.Dispose();
                                        });
            this.collection.Clear();
        }

        /// <summary>
        /// Handle the Notification Panel close handler
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">FrameClosed event arguments</param>
        private void WorkFrameClosed(object sender, EventArgs e)
        {
            //// Break notifications processing loop
            this.stopProcessingNotifications = true;

            //// Unsubscribe
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);

            //// Stop the timer and unsubscribe the Elapsed handler
            if (this.elapsedTimeTimer != null)
            {
                this.elapsedTimeTimer.Enabled = false;
                this.elapsedTimeTimer.Elapsed -= this.ElapsedTimeTimerOnTick;
            }
        }

        /// <summary>
        /// Clean up managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            this.Owner.Closed -= this.WorkFrameClosed;
            this.elapsedTimeTimer = null;
            this.CleanCollections();
            base.CleanUpmanagedResources();
        }

        /// <summary>
        /// Gets the live trails.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Supression is OK here")]
        private void GetLiveTrails()
        {
            //// Already running requested (what could happen if NotificationPanel gets reloaded in UI when query goes slow)
            if (this.isLiveTrailsQueryRunning)
            {
                return;
            }

            // Reset before the query is sent, so notifications that arrive meanwhile wait in
            // ProcessTrail instead of changing the list that is about to be rebuilt.
            this.getLiveTrailsEvent.Reset();

            // Flag that GetLiveTrails() query is running
            this.isLiveTrailsQueryRunning = true;

            // Taken before the request goes out. It is paired with the server time in the result
            // to work out the clock offset.
            System.DateTime currentDateAndTimeInClient = System.DateTime.Now;

            var queryContinuation = this.Owner.DomainObjectService.ExecuteQuery(new GetLiveTrails());

            // On a fault the timer is not started and LoadDataContextFinished is not called; only
            // the running flag and the event are released.
            queryContinuation.HandleFaults(res =>
                                           {
                                               // Flag that GetLiveTrails() query is NOT running
                                               this.getLiveTrailsEvent.Set();
                                               this.isLiveTrailsQueryRunning = false;
                                           });

            queryContinuation.ProceedWith(res =>
                                              {
                                                  try
                                                  {
                                                      var result = res as LiveTrailsResult;
                                                      if (result != null && result.IsSuccess)
                                                      {
                                                          if (!this.stopProcessingNotifications)
                                                          {
                                                              try
                                                              {
                                                                  this.ProcessLiveTrailsQuery(result, currentDateAndTimeInClient);
                                                              }
                                                              catch (Exception ex)
                                                              {
                                                                  //// Log and ignore
                                                                  ClientContext.Instance.Logger.ErrorException("Error processing initial query", ex);
                                                              }
                                                          }
                                                      }
                                                  }
                                                  finally
                                                  {
                                                      // Flag that GetLiveTrails() query is NOT running
                                                      this.getLiveTrailsEvent.Set();
                                                      // The event and flag are released even if processing
                                                      // throws, so notifications never stay blocked for
                                                      // the full 30-second wait.
                                                      this.isLiveTrailsQueryRunning = false;
                                                  }

                                                  //// Start the refresh timer (will refresh elapsed time column)
                                                  if (!this.stopProcessingNotifications)
                                                  {
                                                      this.elapsedTimeTimer.Enabled = true;
                                                      this.LoadDataContextFinished();
                                                  }
                                              });
        }

        /// <summary>
        /// Processes the live trails query.
        /// </summary>
        /// <param name="result">The result.</param>
        /// <param name="currentDateAndTimeInClient">DateTime representing when the request was made on the client</param>
        private void ProcessLiveTrailsQuery(LiveTrailsResult result, System.DateTime currentDateAndTimeInClient)
        {
            // Full rebuild: previous items are disposed and the root index is emptied before the
            // query result is applied.
            this.CleanCollections();
            this.rootLiveTrails.Clear();
            this.liveTrailsMaxLength = result.LiveTrailsMaxLength;
            // Counts every child in the result, including null children and duplicate roots that
            // are skipped below, so the count can exceed the items actually shown.
            this.currentLiveTrailsCount = result.RootLiveTrails.Count + result.RootLiveTrails.Sum(r => r.Value.Children.Count);

            //// Store the offset between server and client time
            this.DateTimeOffsetClientAndServer = result.CurrentDateAndTimeInServer - currentDateAndTimeInClient;

            // Suspended during the bulk add and sort so the grid gets one refresh rather than one
            // per item.
            this.collection.SuspendNotification();
            foreach (var rootTrailData in result.RootLiveTrails.Values)
            {
                if (rootTrailData.LiveTrail == null)
                {
                    continue; //// If live trail is null, cannot do much
                }

                //// Just in case duplicates appear
                if (this.rootLiveTrails.ContainsKey(rootTrailData.LiveTrail.Sequence))
                {
                    continue;
                }

                var rootTrailViewModel = new NotificationItemViewModel(rootTrailData.LiveTrail, null, this);
                this.rootLiveTrails.Add(rootTrailData.LiveTrail.Sequence, rootTrailViewModel);

                rootTrailViewModel.Children.SuspendNotification();
                foreach (var child in rootTrailData.Children)
                {
                    if (child != null)
                    {
                        rootTrailViewModel.Children.Add(new NotificationItemViewModel(child, rootTrailViewModel, this));
                    }
                }

                //// Sort the child trails once all have been added
                rootTrailViewModel.Children.Sort(item => item.StartDate);

                this.collection.Add(rootTrailViewModel);
            }

            //// Sort the root live trails once all have been added
            this.collection.Sort(item => item.StartDate);

            //// Resume notifications in the root trails
            foreach (var item in this.collection)
            {
                // Children are resumed before the root collection so each root already has its
                // final child list when the grid refreshes.
                item.Children.ResumeNotification();
            }

            //// Resume notifications in the collection
            this.collection.ResumeNotification();

            //// Get the max trail sequence and store it
            this.lastSequence = this.collection.Any() ? this.collection.Max(item => item.Sequence) : 0;
        }

        /// <summary>
        /// Notification callback from CommunicationLayer
        /// </summary>
        /// <param name="message">Notification arrived</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Supression is OK here")]
        public override void Notify(NotificationItemBase message)
        {
            var liveTrail = message as LiveTrail;
            if (liveTrail != null)
            {
                try
                {
                    this.ProcessTrail(liveTrail);
                }
                catch (Exception ex)
                {
                    //// Log and ignore
                    ClientContext.Instance.Logger.ErrorException("Error processing notification", ex);
                }
            }
        }

        private void AddLiveTrail(NotificationItemViewModel itemVm, SuspendableObservableCollection<NotificationItemViewModel> col)
        {
            //// If its a root, add also to the list of new ones
            if (itemVm.Parent == null)
            {
                if (!this.rootLiveTrails.ContainsKey(itemVm.Sequence))
                {
                    this.rootLiveTrails.Add(itemVm.Sequence, itemVm);
                }
                else
                {
                    //// Somehow the root already exists - should not add it to the notification panel
                    return;
                }
            }

            // Notifications are suspended as grid expander gets refreshed when we add the child and it looses the hierarchy
            System.Windows.Application.Current.Dispatcher.Invoke(
                                                                  new Action(
                                                                      () =>
                                                                          {
                                                                              // The lambda runs on the UI thread, and the panel
                                                                              // may have closed by the time it runs.
                                                                              if (!this.stopProcessingNotifications && col != null)
                                                                              {
                                                                                  col.SuspendNotification();
                                                                                  col.Add(itemVm);
                                                                              }
                                                                          }));
            //// Keep this collection in the "collection to resume" dictionary
            var rootLiveTrailSequence = itemVm.Parent == null ? -1 : itemVm.Parent.Sequence;
            // The collection stays suspended until the next timer tick resumes it, batching
            // several updates into one grid refresh.
            this.collectionToResume[rootLiveTrailSequence] = col;

            // Increments even when the dispatcher skipped the add because processing stopped.
            this.currentLiveTrailsCount++;
        }

        private void DequeueLiveTrail(NotificationItemViewModel itemVm, SuspendableObservableCollection<NotificationItemViewModel> col)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(
                                                                 new Action(
                                                                     () =>
                                                                         {
                                                                             if (!this.stopProcessingNotifications && col != null && col.Count > 0)
                                                                             {
                                                                                 col.SuspendNotification();
                                                                                 // Index 0 is the oldest item, because the lists are
                                                                                 // sorted by StartDate and new items are appended.
                                                                                 col.RemoveAt(0);
                                                                             }
                                                                         }));

            //// Add this collection in the "collection to resume" dictionary
            var rootLiveTrailSequence = itemVm.Parent == null ? -1 : itemVm.Parent.Sequence;
            this.collectionToResume[rootLiveTrailSequence] = col;

            //// Remove from roots collection if it is a root
            if (itemVm.Parent == null)
            {
                this.rootLiveTrails.Remove(itemVm.Sequence);
            }

            itemVm.Dispose();

            // Decrements even when nothing was removed because the collection was empty or
            // processing had stopped.
            --this.currentLiveTrailsCount;
        }

        /// <summary>
        /// Processes the trail notification from the server.
        /// </summary>
        /// <param name="trail">The trail.</param>
        private void ProcessTrail(LiveTrail trail)
        {
            // Undefined states are dropped before any waiting or locking.
            if (this.stopProcessingNotifications || trail.State == TrailState.Undefined)
            {
                return;
            }

            // Waits at most 30 s for an initial query that is still running. After the timeout it
            // goes on without the query's result.
            this.getLiveTrailsEvent.WaitOne(30000);

            lock (this.collection)
            {
                // Checked again inside the lock because the panel may have closed or reloaded
                // during the wait.
                if (this.stopProcessingNotifications)
                {
                    return;
                }

                // Delayed trails are always added as new roots, even when the sequence is already
                // known. AddLiveTrail then drops a duplicate.
                if (trail.State == TrailState.Delayed)
                {
                    var delayedTrailVm = new NotificationItemViewModel(trail, null, this);
                    this.AddLiveTrail(delayedTrailVm, this.collection);
                }
                else if (trail.Parent == -1)
                {
                    //// Root live trail
                    NotificationItemViewModel rootLiveTrailVm;
                    if (this.rootLiveTrails.TryGetValue(trail.Sequence, out rootLiveTrailVm))
                    {
                        rootLiveTrailVm.Update(trail);
                    }
                    else
                    {
                        rootLiveTrailVm = new NotificationItemViewModel(trail, null, this);
                        this.AddLiveTrail(rootLiveTrailVm, this.collection);
                    }
                }
                else
                {
                    NotificationItemViewModel rootLiveTrailVm;
                    // A child whose root is not present is discarded.
                    if (this.rootLiveTrails.TryGetValue(trail.Parent, out rootLiveTrailVm))
                    {
                        var childLiveTrailVm = new NotificationItemViewModel(trail, rootLiveTrailVm, this);
                        ////Only add new item if there is data for the columns
                        if (!string.IsNullOrEmpty(childLiveTrailVm.Action) ||
                            !string.IsNullOrEmpty(childLiveTrailVm.Message) ||
                            !string.IsNullOrEmpty(childLiveTrailVm.Entity))
                        {
                            this.AddLiveTrail(childLiveTrailVm, rootLiveTrailVm.Children);
                        }
                    }
                }

                // Runs under the same lock, so the count and the collections stay consistent with
                // each other.
                this.RemoveOld();
            }
        }

        /// <summary>
        /// Removes the old live trails
        /// </summary>
        private void RemoveOld()
        {
            // Trimming only starts once the count exceeds the maximum. A maximum of 0, before any
            // query has run, trims on every notification.
            if (this.currentLiveTrailsCount > this.liveTrailsMaxLength)
            {
                //// Remove at least 1/10th of the buffer
                for (int i = this.currentLiveTrailsCount / 10; i > 0; --i)
                {
                    if (this.stopProcessingNotifications || this.collection.Count == 0)
                    {
                        return;
                    }

                    NotificationItemViewModel oldestRootLiveTrail = this.collection[0];
                    // The oldest root's children are removed one by one before the root itself is
                    // removed.
                    if (oldestRootLiveTrail.Children.Count > 0)
                    {
                        var oldestChildLiveTrail = oldestRootLiveTrail.Children[0];
                        this.DequeueLiveTrail(oldestChildLiveTrail, oldestRootLiveTrail.Children);
                    }
                    else
                    {
                        this.DequeueLiveTrail(oldestRootLiveTrail, this.collection);
                    }
                }
            }
        }

        /// <summary>
        /// Elapsed Timer Handler in Notification Panel
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="eventArgs">Event Arguments</param>
        private void ElapsedTimeTimerOnTick(object sender, EventArgs eventArgs)
        {
            System.Collections.Generic.List<SuspendableObservableCollection<NotificationItemViewModel>> suspendedCollections;

            System.DateTime now = System.DateTime.Now;

            lock (this.collection)
            {
                // Taken as a snapshot and cleared under the lock. The resume then happens on the
                // UI thread without holding the lock.
                suspendedCollections = this.collectionToResume.Values.ToList();
                this.collectionToResume.Clear();

                foreach (var rootLiveTrailVm in this.collection)
                {
                    //// Only update running live trails
                    if (rootLiveTrailVm.State != TrailState.Running)
                    {
                        continue;
                    }

                    rootLiveTrailVm.UpdateElapsedTime(now);
                }
            }

            // Queued asynchronously so the timer thread never blocks on the UI thread.
            System.Windows.Application.Current.Dispatcher.InvokeAsync(
                                                                      new Action(
                                                                          () =>
                                                                              {
                                                                                  if (!this.stopProcessingNotifications && suspendedCollections != null)
                                                                                  {
                                                                                      foreach (var rootLiveTrailVm in
                                                                                          suspendedCollections)
                                                                                      {
                                                                                          rootLiveTrailVm.ResumeNotification();
                                                                                      }
                                                                                  }
                                                                              }));
        }

        /// <summary>
        /// Called when Notification is listened
        /// </summary>
        /// <param name="message">Notification message</param>
        protected override void OnNotification(NotificationItemBase message)
        {
        }

        #endregion

        #region Implementation of IContextualHelpProvider

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>Returns the context to find the page</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("Notificationpanel", false, string.Empty);
        }

        /// <summary>
        /// Determines whether this instance [can handle] the specified item.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>
        /// Returns true or false
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
        #endregion
    }
}
