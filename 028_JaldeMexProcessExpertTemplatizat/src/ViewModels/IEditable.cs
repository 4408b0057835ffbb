/*
 * Editable item with an Edit flag, a rename check, and a rename cancel that takes the old string
 * value.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public interface IEditable
    {
        bool Edit { get; }

        bool CanRename();

        void CancelRename(string old);
    }
}
