/*
 * Lets a command expose a read-only selected state through IsSelected.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    public interface ISelectableCommand
    {
        bool IsSelected { get; }
    }
}
