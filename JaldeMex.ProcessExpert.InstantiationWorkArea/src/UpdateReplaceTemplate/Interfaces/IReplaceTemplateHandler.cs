namespace JaldeMex.ProcessExpert.InstantiationWorkArea.UpdateReplaceTemplate.Interfaces
{
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

    /// <summary>
    /// An explorer item that replaces the template of the selected items.
    /// </summary>
    public interface IReplaceTemplateHandler
    {
        /// <summary>
        /// Executes the replace template command for the items to replace.
        /// </summary>
        /// <param name="updateTemplateCommand">The replace template command.</param>
        /// <param name="itemsToReplace">The items to replace.</param>
        void ReplaceTemplate(UserCommand updateTemplateCommand, IList<IViewModel> itemsToReplace);
    }
}
