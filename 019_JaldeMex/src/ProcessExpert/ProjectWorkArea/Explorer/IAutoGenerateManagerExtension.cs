using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;


namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    /// <summary>
    /// Extension interface which can be used to show feedback for automatic generation
    /// </summary>
    public interface IAutoGenerateManagerExtension : IClientExtension
    {
        /// <summary>
        /// Shows the feedback.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <param name="feedbackRequest">The feedback request.</param>
        /// <returns></returns>
        bool ShowFeedback(IViewFrame frame, FeedbackRequest feedbackRequest);
    }

}
