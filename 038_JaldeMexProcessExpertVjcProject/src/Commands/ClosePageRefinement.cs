using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Vjc.Project.Source.Interfaces;
using FoundationEssentials = JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Commands
{
    /// <summary>
    /// Command to stop the refinement of the pages being edited.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project.Commands")]
    public class ClosePageRefinement : CloseContainerRefinement
    {
        /// <summary>
        /// Stops the Wizard Refinement process.
        /// Gets all the Wizard session information from the Tool Slot PageEditSession data.
        /// Stops the refinement for each Page.
        /// </summary>
        protected override FoundationEssentials.DataContracts.Result StopRefinement()
        {
            // Stays null when the session list is empty, so the caller then gets null rather than
            // a failed result.
            FoundationEssentials.DataContracts.Result result = null;

            var toolSlot = JaldeMex.ProcessExpert.Vjc.Connector.VmCommands.VjcToolConnector.GetWithClientScope();
            var pageInformationList = toolSlot.GetSessionData<List<PageEditSession>>("PageEditSession");

            int count = 0;

            // Only the result of the last page is returned; results from earlier pages are
            // overwritten.
            foreach (PageEditSession pageInformation in pageInformationList)
            {
                count++;
                var page = SvcExecutionContext.Current.DataProvider.Open<Page>(pageInformation.PageKey);
                // The second argument is true only for the last entry, so each page can tell
                // whether it is the final one being closed.
                result = ((IMultiRefinable)page).StopRefinement(pageInformation, count == pageInformationList.Count);
            }

            // Removed after every page is stopped, so an exception in the loop leaves the session
            // data in place.
            toolSlot.RemoveSessionData("PageEditSession");

            return result;
        }        
    }
}
