/*
 * Returns the Templatization Element that this provider reports as excluded.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IExcludedElementProvider
    {
        JaldeMex.ProcessExpert.Templatization.Element GetExcludedElement();
    }
}
