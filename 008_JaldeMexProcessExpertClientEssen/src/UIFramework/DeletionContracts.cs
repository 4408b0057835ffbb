namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System.Collections.Generic;
    using FoundationEssentials.Commands;

    /// <summary>
    /// An item the user can delete; its deletor carries the delete out.
    /// </summary>
    public interface IDeletable
    {
        string ConfirmationMessage();

        string ConfirmationTitle();

        DeleteConfirmationData CanDelete();

        IDeletor GetDeletor();
    }

    /// <summary>
    /// Deletes items, running the delete command given.
    /// </summary>
    public interface IDeletor
    {
        void Delete(IList<IDeletable> itemsToDelete, UserCommand deleteCommand);
    }
}
