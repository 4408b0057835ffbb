/*
 * Keeps prompting the client for safety passwords before an import until all entered passwords
 * verify, the user cancels, or the retry count runs out. Each round sends the feedback request
 * through the service hub's ClientFeedbackProvider and hands the reply to ExportImportFactory's
 * pre-import validation. It then reads the verification flags on the reply's password infos and
 * recurses with a retry request when any failed.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Feedbacks;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Data;
namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// Helper class for import validation
    /// </summary>
    public static class ImportHelper
    {
        /// <summary>
        /// Retry pre-import validation
        /// </summary>
        /// <param name="feedbackRequest">The safety feedback request</param>
        /// <param name="root">The root entity</param>
        /// <param name="toValidateRecords">The data to be validated</param>
        /// <param name="retryCount">The retry count</param>
        /// <param name="isFromProject">Whether if the feedback is opened from detail page of project/master application</param>
        public static void RetryPreImportValidation(GetSafetyPasswordsFeedback feedbackRequest, object root, List<object> toValidateRecords, int retryCount, bool isFromProject = false)
        {
            // A retryCount of zero or less returns without prompting or validating.
            if (retryCount > 0)
            {
                var reply = (GetSafetyPasswordsFeedbackReply)SvcExecutionContext.Current.ServiceHub.ClientFeedbackProvider.GetFeedback(feedbackRequest);
                
                if (reply.IsCancel)
                {
                    throw new VerifySafetyPasswordsException("Operation is aborted by the user.");
                }
                
                // The reply is passed as the feedback result, and its SafetyProjectPasswordInfos
                // are read after this call to decide the outcome.
                ExportImportFactory.Instance.ValidatePreImport((Entity)root, reply, toValidateRecords);

                --retryCount;
                if (reply.SafetyProjectPasswordInfos.Any(x => x.IsPasswordVerificationSuccess == false))
                {
                    // Example: retryCount 3 allows three prompts; a failure on the third leaves 0
                    // here and throws instead of prompting again.
                    if (retryCount == 0)
                    {
                        throw new VerifySafetyPasswordsException("You have reached the allowed number of password verification retries.");
                    }

                    // The next prompt is flagged as a retry and carries the previous password
                    // infos forward.
                    RetryPreImportValidation(
                        new GetSafetyPasswordsFeedback(root)
                        {
                            IsRetry = true,
                            IsFromProject = isFromProject,
                            SafetyProjectPasswordInfos = reply.SafetyProjectPasswordInfos
                        },
                        root,
                        toValidateRecords,
                        retryCount,
                        isFromProject);
                }
            }
        }
    }
}
