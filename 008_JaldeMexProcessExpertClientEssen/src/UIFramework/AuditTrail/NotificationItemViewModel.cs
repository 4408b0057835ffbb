/*
 * Represents one row of the audit and notification panel, built from a LiveTrail snapshot and
 * refreshed through Update as newer snapshots of the same trail arrive. A top-level trail (Parent
 * == -1) whose client invocation has a busy-cursor synchronizer subscribes to it. When that trail
 * reaches a terminal state, State, Status, Message and elapsed times are set only once
 * OnCommandCompeltion runs. Other trails apply terminal states at once. Elapsed time only ever
 * grows: the row is measured to its end time, and each child is measured up to the next sibling's
 * start. Cancel, abort rights and the Rebind toggle link the row back to the session and the
 * owning panel. Dispose drops any remaining subscription.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using JaldeMex.ProcessExpert.BaseLib.Client;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.CustomCollections;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.BusyCursorSync;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Notifications;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.AuditTrail
{
    public class NotificationItemViewModel : ObservableViewModelBase, IContextualHelpProvider
    {
        private string message;
        private string status;
        private readonly DateTime startTimestamp;
        /// <summary>
        /// Server-to-client clock offset taken from the panel at construction; UpdateElapsedTime
        /// adds it to incoming timestamps.
        /// </summary>
        private readonly TimeSpan startTimestampOffsetServerClient;
        private DateTime endTimestamp;
        private string elapsedTime;
        /// <summary>
        /// Largest elapsed time shown so far; it starts at zero and only increases.
        /// </summary>
        private TimeSpan elapsedTimeTimeSpan;
        private Guid invocationId;
        private Guid clientInvocationId;
        /// <summary>
        /// Guid.Empty means no pending synchronizer subscription; any other value holds back
        /// applying a terminal State.
        /// </summary>
        private Guid busyCursorSyncSubscriptionId;
        /// <summary>
        /// Last non-final progress text of a top-level in-progress trail, shown again when a final
        /// word arrives while the state is still InProgress.
        /// </summary>
        private string executionStateProgress;
        private bool isDisposed;
        /// <summary>
        /// Latest terminal snapshot, kept so that OnCommandCompeltion can apply it later.
        /// </summary>
        private LiveTrail completedLiveTrail;

        public NotificationItemViewModel Parent { get; private set; }

        public NotificationPanelViewModel Panel { get; private set; }

        public SuspendableObservableCollection<NotificationItemViewModel> Children { get; private set; }

        public long Sequence { get; private set; }

        public TrailState State { get; private set; }

        public string Status
        {
            get
            {
                return status;
            }
            set
            {
                // Counts as a change only if a previous status existed, so the first assignment
                // never toggles Panel.Rebind.
                bool changed = (Status != null) && (Status != value);

                status = value;
                RaiseViewModelPropertyChanged("Status");

                // Refresh grid to show contextmenu based on state
                if (changed && (Panel != null))
                {
                    // Toggling instead of setting a fixed value gives Rebind a new value on each
                    // change, so the grid refreshes and its context menu can reflect the new
                    // state.
                    Panel.Rebind = !Panel.Rebind;
                }
            }
        }

        public DateTime StartDate { get; private set; }

        public string ElapsedTime
        {
            get
            {
                return elapsedTime;
            }
            set
            {
                elapsedTime = value;
                RaiseViewModelPropertyChanged("ElapsedTime");
            }
        }

        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
                RaiseViewModelPropertyChanged("Message");
            }
        }

        public string User { get; private set; }

        /// <summary>
        /// Child rows report their parent's user; top-level rows report their own.
        /// </summary>
        public string ParentUser
        {
            get
            {
                if (Parent != null) return Parent.User;
                return User;
            }
        }

        public string ParentStatus
        {
            get
            {
                if (Parent != null) return Parent.Status;
                return Status;
            }
        }

        public string MachineName { get; private set; }

        public int TerminalSessionID { get; private set; }
        
        public string System { get; private set; }

        public string Domain { get; private set; }

        public string Action { get; private set; }

        public string Entity { get; private set; }

        public string EntityType { get; private set; }

        public string Attribute { get; private set; }

        public string OldValue { get; private set; }

        public string NewValue { get; private set; }
        
        [RaisePropertyChanged]
        public bool EnableAbort { get; private set; }

        [RaisePropertyChanged]
        public bool LongOperation { get; private set; }

        [RaisePropertyChanged]
        public bool SubNotification { get; private set; }

        /// <summary>
        /// Rebuilt on every read by asking the grid's domain object service for SecurityTrail
        /// trigger commands, with this item as both arguments; it needs Panel.Owner to be set.
        /// </summary>
        public List<IContextMenuCommand> ContextMenuCommands
        {
            get
            {
                var grid = Panel.Owner;
                var invocation = grid.DomainObjectService.GetCommandTriggersCommands(this, this, null, CommandTriggers.SecurityTrail, true);
                return invocation.ToList();
            }
        }

        public RelayCommand CancelCommand { get; private set; }

        public NotificationItemViewModel(LiveTrail trail, NotificationItemViewModel parent, NotificationPanelViewModel panel)
        {
            Panel = panel;
            Parent = parent;
            Children = new SuspendableObservableCollection<NotificationItemViewModel>();

            Sequence = trail.Sequence;
            startTimestamp = trail.StartTimestamp.ToLocalTime();
            startTimestampOffsetServerClient = panel.DateTimeOffsetClientAndServer;
            endTimestamp = trail.EndTimestamp.ToLocalTime();
            StartDate = startTimestamp;
            User = trail.User;
            MachineName = trail.MachineName;
            System = trail.System;
            Domain = trail.Domain;
            Action = trail.Action;
            Entity = trail.Entity;
            EntityType = trail.EntityType;
            Attribute = trail.Attribute;
            OldValue = trail.OldValue;
            NewValue = trail.NewValue;
            // Abort is offered only when the logged-in user's login id matches the trail owner.
            EnableAbort = ClientContext.Instance.Host.CommunicationObject.Session.User.LoginId == trail.OwnerId;
            LongOperation = trail.LongOperation;
            TerminalSessionID = trail.TerminalSessionID;
            invocationId = trail.InvocationId;
            clientInvocationId = trail.ClientInvocationId;
            busyCursorSyncSubscriptionId = Guid.Empty;

            // Note rows get no elapsed text. Other rows start at 00:00:00 if they are top-level
            // and at 00:00:01 if they are children.
            if (trail.State != TrailState.Note)
            {
                var addition = parent == null ? 0 : 1;
                ElapsedTime = DurationToString(new TimeSpan(0, 0, addition));
            }

            // Only top-level trails subscribe, and only if a synchronizer is registered for their
            // client invocation id.
            if (trail.Parent == -1 && BusyCursorsSyncManager.Instance.GetSyncable(trail.ClientInvocationId) is IBusyCursorSynchronizer busySync) 
                busyCursorSyncSubscriptionId = busySync.Subscribe(OnCommandCompeltion);

            // Update runs after subscribing, so a trail that is already terminal keeps its State
            // deferred until the callback.
            Update(trail);
            UpdateAbortAction(trail);

            CancelCommand = new RelayCommand(CancelOperation);
        }

        /// <summary>
        /// Finds the row in the panel whose Sequence equals this trail's Parent and marks it as
        /// having sub-notifications; top-level trails (Parent -1) usually match nothing.
        /// </summary>
        private void UpdateAbortAction(LiveTrail trail)
        {
            var collection = Panel.Collection;
            if (collection != null)
            {
                var parent = collection.FirstOrDefault(o => o.Sequence == trail.Parent);
                if (parent != null)
                {
                    parent.SubNotification = true;
                }
            }
        }

        private void CancelOperation()
        {
            // The visible text changes at once, before the server confirms the abort.
            Message = Message.Replace("In-Progress", "Aborting...");
            if (EnableAbort)
            {
                EnableAbort = false;
            }
            
            // Cancels the server invocation by its id, then tells local listeners using the
            // client-side invocation id.
            ClientContext.Instance.Host.CommunicationObject.Session.CancelInvocation(invocationId);
            ClientContext.Instance.Host.CommunicationObject.SendLocalNotification(new OperationCancelNotification { ClientInvocationId = clientInvocationId }, System);
        }

       
        public void Update(LiveTrail trail)
        {
            // Only top-level trails drive LongOperation and the abort button; children leave both
            // untouched.
            if (trail.Parent == -1)
            {
                LongOperation = trail.LongOperation;
                // Progress "Aborted" combined with a state other than InProgress ends the
                // long-operation mode.
                if (trail.Progress == "Aborted" && trail.State != TrailState.InProgress)
                {
                    LongOperation = false;
                }

                if (ClientContext.Instance.Host.CommunicationObject.Session.User.LoginId == trail.OwnerId)
                {
                    EnableAbort = !trail.DisableLongOperation;
                }
            }

            // Stored as received; readers such as SetChildrenElapsedTime call ToLocalTime on it
            // when they use it.
            endTimestamp = trail.EndTimestamp;

            // Terminal states skip SetStatus and SetMessage here; status and message are set later
            // in UpdateStatusAndElapsedTime, reached through SetElapsedTime or the synchronizer
            // callback.
            if (trail.State == TrailState.Completed ||
                trail.State == TrailState.Failed ||
                trail.State == TrailState.Warning ||
                trail.State == TrailState.Aborted)
            {
                // waiting for busy callback to update trail
                if (trail.Parent != -1 || busyCursorSyncSubscriptionId == Guid.Empty)
                    State = trail.State;
            }
            else
            {
                SetStatus(trail);
                SetMessage(trail);
            }

            SetElapsedTime(trail);
        }

        private void SetStatus(LiveTrail trail)
        {
            State = trail.State;
            // Note rows show their severity; all other rows show the state name.
            Status = (State == TrailState.Note) ? trail.Severity.ToString() : State.ToString();
        }

        private void SetMessage(LiveTrail trail)
        {
            // Fallback for main trail with disconnected progress when aborting/timeout
            if (!string.IsNullOrWhiteSpace(trail.Progress))
            {
                // The rewrite applies only to a top-level trail that is still InProgress, where
                // the server may already report a final word.
                if ((trail.Parent == -1) && (trail.State == TrailState.InProgress))
                {
                    bool executionStateProgressSet = false;
                    switch (trail.Progress)
                    {
                        // "Aborted" while still in progress is shown as "Aborting..." and is not
                        // stored as the last progress.
                        case "Aborted":
                            trail.Progress = "Aborting...";
                            executionStateProgressSet = true;
                            break;
                        // Example: after "45%" has been stored, "Completed" arriving while still
                        // InProgress is shown as "45%". If nothing was stored yet, the final word
                        // is shown and stored.
                        case "Completed":
                        case "Completed with warnings":
                        case "Failed":
                        case "Completed with errors":
                        case "Completed with analyze errors":
                            if (!string.IsNullOrEmpty(executionStateProgress))
                            {
                                trail.Progress = executionStateProgress;
                                executionStateProgressSet = true;
                            }
                            break;
                    }

                    if (!executionStateProgressSet)
                    {
                        executionStateProgress = trail.Progress;
                    }
                }

                // Example: Message "Import" with Progress "45%" gives "Import (45%)".
                Message = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", trail.Message, trail.Progress);
            }
            else
            {
                Message = trail.Message;
            }
        }

        private void SetElapsedTime(LiveTrail trail)
        {
            if (trail.State == TrailState.Completed ||
                trail.State == TrailState.Failed ||
                trail.State == TrailState.Warning ||
                trail.State == TrailState.Aborted)
            {
                // Kept so that the synchronizer callback can finish the row later.
                completedLiveTrail = trail;
                // With an active subscription, the subscription is removed and State is left for
                // the callback. Otherwise State, status, message and times are finalized at once.
                if (BusyCursorsSyncManager.Instance.GetSyncable(trail.ClientInvocationId) is IBusyCursorSynchronizer busySync &&
                    busyCursorSyncSubscriptionId != Guid.Empty)
                {
                    busySync.Unsubscribe(busyCursorSyncSubscriptionId);
                }
                else
                {
                    State = trail.State;
                    UpdateStatusAndElapsedTime(trail);
                }
            }
        }

        private void OnCommandCompeltion()
        {
            // Only a top-level terminal trail sets State and clears the subscription id;
            // UpdateStatusAndElapsedTime returns early if no terminal trail was recorded.
            if ( (completedLiveTrail != null) && (completedLiveTrail.Parent == -1) )
            {
                State = completedLiveTrail.State;
                busyCursorSyncSubscriptionId = Guid.Empty;
            }
            UpdateStatusAndElapsedTime(completedLiveTrail);
        }

        private void UpdateStatusAndElapsedTime(LiveTrail trail)
        {
            if (trail == null) return;

            SetMessage(trail);
            Status = (State == TrailState.Note) ? trail.Severity.ToString() : State.ToString();
            endTimestamp = trail.EndTimestamp;
            // The final flag raises very short runs to one second.
            UpdateElapsedTimeIfLonger(this, trail.EndTimestamp.ToLocalTime(), true);
            SetChildrenElapsedTime();
        }


        #region Elapsed Time

        internal void SetChildrenElapsedTime()
        {
            // Example: children starting at 10:00:00 and 10:00:05, with the row ending at
            // 10:00:12, get 00:00:05 and 00:00:07.
            for (var i = 0; i < Children.Count; i++)
            {
                var temp = i + 1;
                var childEndTimestamp = (temp >= Children.Count) ? endTimestamp : Children[temp].startTimestamp;
                UpdateElapsedTimeIfLonger(Children[i], childEndTimestamp.ToLocalTime(), true);
            }
        }

        private static void UpdateElapsedTimeIfLonger(NotificationItemViewModel target, DateTime refTimestamp, bool final)
        {
            var elapsedTime = target.CalculateElapsedTime(refTimestamp, final);
            // A shorter or negative value, such as a reference time before the start, is ignored,
            // so the displayed time never goes back.
            if (elapsedTime > target.elapsedTimeTimeSpan)
            {
                target.elapsedTimeTimeSpan = elapsedTime;
                target.ElapsedTime = DurationToString(elapsedTime);
            }
        }

        /// <summary>
        /// Shifts the timestamp by the server-client offset, then updates this row as still running
        /// and its last child as final.
        /// </summary>
        internal void UpdateElapsedTime(DateTime ts)
        {
            ts = ts.Add(startTimestampOffsetServerClient);

            UpdateElapsedTimeIfLonger(this, ts, false);

            if (Children.Count > 0)
            {
                var c = Children[Children.Count - 1];
                if (c != null) UpdateElapsedTimeIfLonger(c, ts, true);
            }
        }

        private TimeSpan CalculateElapsedTime(DateTime refTimestamp, bool final)
        {
            var elapsedTime = new TimeSpan((refTimestamp - startTimestamp).Ticks);
            // If the operation completed too fast, adjust it to something minimum
            if (final && elapsedTime.TotalSeconds <= 1) elapsedTime = new TimeSpan(0, 0, 1);
            return elapsedTime;
        }

        private static string DurationToString(TimeSpan duration)
        {
            Thread.CurrentThread.CurrentCulture.ClearCachedData(); // needed because of a bug in the framework
            var invariantCulture = CultureInfo.InvariantCulture;
            var currentCulture = Thread.CurrentThread.CurrentCulture;
            var numberFormat1 = currentCulture.NumberFormat.NumberDecimalSeparator;
            var numberFormat = invariantCulture.NumberFormat.NumberDecimalSeparator;
            var timeSeparator2 = currentCulture.DateTimeFormat.TimeSeparator;
            var timeSeparator1 = invariantCulture.DateTimeFormat.TimeSeparator;
            // The "hh" format shows only the hours part (0-23) and drops whole days, so 1 day 2 h
            // 3 min 4 s shows as 02:03:04. The invariant time separator is then replaced by the
            // current culture's.
            return duration.ToString(@"hh\:mm\:ss", CultureInfo.InvariantCulture)
                .Replace(numberFormat, numberFormat1)
                .Replace(timeSeparator1, timeSeparator2);
        }

        #endregion Elapsed Time

        /// <summary>
        /// Returns the same help key for every item and invoke context.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // currently one UI form is mapped to different help contexts, hence need to use this way of filling help context
            return new HelpContext(@"Notificationpanel");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (!isDisposed)
            {
                // Unsubscribes only if a subscription is still pending, looking up the
                // synchronizer by the client invocation id.
                if (disposing && busyCursorSyncSubscriptionId != Guid.Empty)
                    if (BusyCursorsSyncManager.Instance.GetSyncable(clientInvocationId) is IBusyCursorSynchronizer busySync)
                        busySync.Unsubscribe(busyCursorSyncSubscriptionId);

                base.Dispose(disposing);
                // Later Dispose calls do nothing because of this flag.
                isDisposed = true;
            }
        }
    }
}
