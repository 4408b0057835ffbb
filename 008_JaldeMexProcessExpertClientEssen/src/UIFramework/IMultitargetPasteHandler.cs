using System.Collections.Generic;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Interface to support multi target paste
    /// </summary>
    public interface IMultitargetPasteHandler
    {
        /// <summary>
        /// Gets the handler.
        /// </summary>
        JaldeMex.ProcessExpert.Core.ObjectContracts.IMultitargetPasteHandler Handler { get; }

        /// <summary>
        /// Paste the provided data to the specified targets
        /// </summary>
        /// <param name="targets">list of paste targets</param>
        /// <param name="multitargetPasteCommand">The multitarget paste command.</param>
        void DoPaste(IList<IViewModel> targets, UserCommand multitargetPasteCommand);

        /// <summary>
        /// Callback to determine if the provided targets can be pasted to.
        /// </summary>
        /// <param name="targets">list of paste targets</param>
        /// <param name="multitargetPasteCommand">The multitarget paste command.</param>
        /// <returns><c>true</c> if this targets can accept paste; otherwise, <c>false</c>.</returns>
        bool CanPaste(IList<IViewModel> targets, UserCommand multitargetPasteCommand);
    }
}
