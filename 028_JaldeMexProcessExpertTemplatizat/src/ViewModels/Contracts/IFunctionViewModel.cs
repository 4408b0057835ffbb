/*
 * Exposes an integer Extensions value and whether the function is extensible.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts
{
    public interface IFunctionViewModel
    {
        int Extensions { get; }
        bool IsExtensible { get; }
    }
}
