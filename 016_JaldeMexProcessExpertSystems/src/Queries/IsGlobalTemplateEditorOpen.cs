/*
 * Reports whether any connected, non-internal client session has a template or editor frame open,
 * by scanning every active session and its frames. The query succeeds whatever the outcome; the
 * answer is the boolean result.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Systems.Queries
{
    /// <summary>
    /// Is User using system template editor?
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Queries")]
    public class IsGlobalTemplateEditorOpen : QueryInfo
    {
        /// <summary>
        /// Performs the actual legwork of the query
        /// </summary>
        /// <returns>
        /// Result is boolean with value true if assembly template editor is open
        /// </returns>
        public override Result Execute()
        {
            bool isTemplateEditorOpen = false;

            foreach (IClientSession eachSession in SvcExecutionContext.Current.ServiceHub.SessionManager.ActiveSessions)
            {
                // Only sessions that are not object-server clients, are still connected and are
                // not logged in as "InternalSession" (exact, case-sensitive match) are checked.
                if (eachSession.ClientType != ClientType.ObjectServer  && eachSession.IsClientConnected && !string.Equals(eachSession.User.LoginId, "InternalSession"))
                {
                    foreach (IFrameSession eachFrame in eachSession.ActiveFrameSessions)
                    {
                        // A frame counts only if its name equals one of these four names exactly.
                        if (eachFrame.Name.Equals("TemplateExplorer") || eachFrame.Name.Equals("CompositeEditorViewModel") || eachFrame.Name.Equals("FacetEditorViewModel") || eachFrame.Name.Equals("InterfaceEditorViewModel"))
                        {
                            isTemplateEditorOpen = true;
                            // The first match ends the frame loop, and the check below then ends
                            // the session loop too.
                            break;
                        }
                    }

                    if (isTemplateEditorOpen)
                    {
                        break;
                    }
                }
            }

            // The bool is boxed into a ResultObject<object>, so callers must cast the result back
            // to bool.
            return new ResultObject<object> { IsSuccess = true, Result = isTemplateEditorOpen };
        }
    }
}
