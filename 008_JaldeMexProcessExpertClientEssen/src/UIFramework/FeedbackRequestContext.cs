using System;
using JaldeMex.ProcessExpert.ServiceCommunication;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Notifications;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Windows;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Context with data about the request itself, used by the view model and passed to the handlers.
    /// </summary>
    public class FeedbackRequestContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FeedbackRequestContext"/> class.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <param name="requestId">The request id.</param>
        public FeedbackRequestContext(IViewFrame frame, Guid requestId)
        {
            // Pairs a request id with the frame it was raised in; both are fixed once built, and
            // time-out notices are matched against them.
            this.Frame = frame;
            this.RequestId = requestId;
        }

        /// <summary>
        /// Gets the request id.
        /// </summary>
        /// <value>The request id.</value>
        public Guid RequestId { get; private set; }

        /// <summary>
        /// Gets the frame.
        /// </summary>
        /// <value>The frame.</value>
        public IViewFrame Frame { get; private set; }
    }
}
