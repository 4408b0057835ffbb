using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Handles the Paste of Data for a Single Target View Models
    /// </summary>
    public interface ISingleTargetPasteHandler : IPasteTarget, IViewModel
    {        
        /// <summary>
        /// Paste the provided data to the specified target
        /// </summary>
        /// <param name="pasteCommand">The paste command.</param>
        /// <param name="pasteArgs">The paste arguments.</param>
        void DoPaste(UserCommand pasteCommand, SingleTargetPasteArgs pasteArgs);
    }
}
