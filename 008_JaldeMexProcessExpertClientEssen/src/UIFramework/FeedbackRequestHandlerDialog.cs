using System;
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Notifications;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Utilities.WPF;
using System.Windows;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using Application = System.Windows.Application;

    /// <summary>
    /// Base class for modal feedback request dialogs.
    /// 
    /// Implements common behavior like feedback time-out handling.
    /// </summary>
    public abstract class FeedbackRequestHandlerDialog : ViewModelBase, IFeedbackRequestHandler, INotifiable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeedbackRequestHandlerDialog"/> class.
        /// </summary>
        /// <param name="feedbackRequestContext">The feedback request context.</param>
        protected FeedbackRequestHandlerDialog(FeedbackRequestContext feedbackRequestContext)
            : base(feedbackRequestContext.Frame)
        {
            // Subscribes to time-out notices at once, so a dialog can close itself even before it
            // is shown.
            this.FeedbackRequestContext = feedbackRequestContext;
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<FeedbackTimedOut>(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeedbackRequestHandlerDialog"/> class.
        /// </summary>
        /// <param name="model">The model associated with the ViewModel.</param>
        /// <param name="feedbackRequestContext">The feedback request context.</param>
        protected FeedbackRequestHandlerDialog(object model, FeedbackRequestContext feedbackRequestContext)
            : base(model, feedbackRequestContext.Frame)
        {
            this.FeedbackRequestContext = feedbackRequestContext;
            // Same subscription as the other context constructor.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Subscribe<FeedbackTimedOut>(this);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeedbackRequestHandlerDialog"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        protected FeedbackRequestHandlerDialog(object model, IViewFrame frame)
            : base(model, frame)
        {
        }

        /// <summary>
        /// Gets the feedback request context.
        /// </summary>
        /// <value>The feedback request context.</value>
        public FeedbackRequestContext FeedbackRequestContext { get; private set; }

        #region bindable properties

        /// <summary>
        /// Backing field for Close; the view closes the dialog when it turns true.
        /// </summary>
        private bool close;
        /// <summary>
        /// Gets a value indicating whether this <see cref="FeedbackRequestHandlerDialog"/> is close.
        /// </summary>
        /// <value>
        ///     <c>true</c> if close; otherwise, <c>false</c>.
        /// </value>
        public bool Close 
        {
            get
            {
                return this.close;
            }
            
            set
            {
                // Raised on every set, even with the same value.
                this.close = value;
                this.RaiseViewModelPropertyChanged(() => Close);
            }
        }
        #endregion

        /// <summary>
        /// Notifies the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public virtual void Notify(NotificationItemBase message)
        {
            FeedbackTimedOut timedOut = message as FeedbackTimedOut;
            // Only a time-out for this request on this frame's system closes the dialog; other
            // notices are ignored.
            if (timedOut != null && this.FeedbackRequestContext != null
                && timedOut.TimedOutFeedbackId == this.FeedbackRequestContext.RequestId 
                && timedOut.System == this.FeedbackRequestContext.Frame.System)
            {
                // The notice may arrive off the UI thread, so the change is moved to the
                // dispatcher before bindings see it.
                DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => { this.Close = true; }, true);
            }
        }

        /// <summary>
        /// Cleans up managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Unsubscribing here keeps the publisher from holding and notifying a cleaned-up
            // dialog.
            ClientContext.Instance.Host.CommunicationObject.NotificationPublisher.Unsubscribe(this);
            base.CleanUpmanagedResources();
        }
    }
}
