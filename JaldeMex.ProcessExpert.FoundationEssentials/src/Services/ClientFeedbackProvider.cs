using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.FoundationEssentials.Services
{
    /// <summary>
    /// Asks the client that sent the running command a question and waits for its answer.
    /// </summary>
    public class ClientFeedbackProvider
    {
        /// <summary>
        /// Set by the command service for the calling client: sends the request, returns the reply.
        /// </summary>
        [ThreadStatic]
        private static Func<FeedbackRequest, FeedbackReply> channel;

        public static Func<FeedbackRequest, FeedbackReply> Channel
        {
            get { return channel; }
            set { channel = value; }
        }

        public FeedbackReply GetFeedback(FeedbackRequest request)
        {
            if (channel == null)
            {
                throw new InvalidOperationException("The caller of this job cannot be asked for feedback.");
            }

            if (request.InvocationId == Guid.Empty && SvcExecutionContext.Current != null)
            {
                request.InvocationId = SvcExecutionContext.Current.Info.InvocationInfo.InvocationId;
            }

            FeedbackReply reply = channel(request);
            if (reply != null)
            {
                reply.RequestId = request.RequestId;
            }

            return reply;
        }
    }
}
