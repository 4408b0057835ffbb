/*
 * Declares hooks that take an IContextMenuCommand before and after it executes, plus one that
 * receives a FeedbackRequest.
 */
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public interface IFeedbackHandler
    {
        void BeforeCommandExecution(IContextMenuCommand command);

        void ProcessCommandFeedback(FeedbackRequest feedback);

        void AfterCommandExecution(IContextMenuCommand command);
    }
}
