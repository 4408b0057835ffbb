/*
 * Saves the refinements of the pages that have edit sessions stored in the client's tool slot.
 * SaveRefinement reads the session list, finds the active page's session and hands the chosen
 * sessions to the private overload, which opens each Page by key and saves through
 * IMultiRefinable. AdditionalInfo and IsSaveAll decide which sessions are saved.
 */
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Interfaces;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Provides the implementation for Save Page refinement command 
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class SavePageRefinement : SaveContainerRefinement
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is save all.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is save all; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsSaveAll { get; set; }

        /// <summary>
        /// The actual save container refinement
        /// </summary>
        /// <returns>
        /// Result of the operation
        /// </returns>
        protected override Result SaveRefinement()
        {
            // Default failure; the branch with no matching active session sets it to success
            // rather than replacing it.
            Result result = new GenerationResult() { IsSuccess = false };

            var slot = VjcToolConnector.GetWithClientScope(true, false);
            var sessions = slot.GetSessionData<System.Collections.Generic.List<PageEditSession>>("PageEditSession");
            // A Close request asks for save warnings on the sessions saved in the loop below.
            var isCloseOperation = base.AdditionalInfo.Equals("Close", System.StringComparison.OrdinalIgnoreCase);
            if (sessions.Count > 1)
            {
                // The first session supplies the active page, matched against each session's
                // Identifier; with no match nothing is saved.
                var activePageSession = sessions.FirstOrDefault(a => a.Identifier == sessions.FirstOrDefault().GetActivePage());
                if (activePageSession != null)
                {
                    System.Collections.Generic.List<PageEditSession> editSessions = new System.Collections.Generic.List<PageEditSession>();
                    editSessions.Add(activePageSession);
                    // Active session first, then each session on another page; sessions A
                    // (active), B, C give A, B, C.
                    editSessions.AddRange(sessions.Where(a => a.PageKey != activePageSession.PageKey));
                    {
                        // Runs for Close, any other non-Save value, or Save-all; a single-page
                        // Save takes the branch below.
                        if (!base.AdditionalInfo.Equals("Save", System.StringComparison.OrdinalIgnoreCase) || IsSaveAll)
                        {
                            foreach (var session in editSessions)
                            {
                                result = this.SaveRefinement(session, isCloseOperation);
                                // A cancel stops the loop and switches AdditionalInfo to Save:
                                // with A, B, C closing and B cancelled, C is skipped and B's
                                // result is returned.
                                if (result.ReasonForFailure == "OperationCancelled")
                                {
                                    base.AdditionalInfo = "Save";
                                    break;
                                }
                            }

                            if (this.IsSaveAll)
                            {
                                // Save-all saves the active session again after the loop; this
                                // result is discarded.
                                this.SaveRefinement(activePageSession, isCloseOperation);
                            }
                        }
                        else if (base.AdditionalInfo.Equals("Save", System.StringComparison.OrdinalIgnoreCase))
                        {
                            result = this.SaveRefinement(activePageSession, false);
                        }
                    }
                }
                else
                {
                    result.IsSuccess = true;
                }
            }
            else
            {
                // A single session is saved directly, with no active-page lookup.
                result = this.SaveRefinement(sessions.FirstOrDefault(), isCloseOperation);
            }

            return result;
        }

        private Result SaveRefinement(PageEditSession session, bool isSaveWarningRequired)
        {
            var container = SvcExecutionContext.Current.DataProvider.Open<Page>(session.PageKey);
            return ((IMultiRefinable)container).SaveRefinement(session, isSaveWarningRequired, false);
        }
    }
}
