/*
 * Adapts the explorer's executables folder view model so that contextual help always resolves to
 * one fixed topic, whatever item or invocation asked for it.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    /// <summary>
    /// ViewModel associated with the ExecutablesFolder.
    /// </summary>
    public class VjcExecutablesViewModel : ExecutablesViewModel
    {
        public VjcExecutablesViewModel(ITreeListViewItemViewModel parent, IViewFrame viewFrame) :
            base(parent, viewFrame)
        {

        }

        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The item and invoke context are never read, so every help request on this node gives
            // the same key, with false and an empty string.
            return new HelpContext("PE.ExecutableEntityOfSepervision", false, "");
        }
    }
}
