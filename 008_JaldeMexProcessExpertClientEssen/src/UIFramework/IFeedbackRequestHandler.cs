/*
 * Exposes a read-only FeedbackRequestContext for the implementing object.
 */
namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public interface IFeedbackRequestHandler
    {
        FeedbackRequestContext FeedbackRequestContext { get; }
    }
}
