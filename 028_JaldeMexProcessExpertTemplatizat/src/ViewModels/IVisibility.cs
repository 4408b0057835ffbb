/*
 * Visibility flag with a method to update it.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IVisibility
    {
        bool IsVisible { get; }
        void UpdateVisibility();
    }
}
