/*
 * Property-frame content for a topology folder that also answers contextual help: it accepts every
 * request and returns the same fixed help context, whatever item or invoke context is passed.
 */
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer
{
    public class TopologyFolderPropertiesFrameContent : PropertiesFrameContent, IContextualHelpProvider
    {
        public TopologyFolderPropertiesFrameContent(IViewModel viewModel)
            : base(viewModel)
        {
        }
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("TE.TopologyFolder", false);
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

    }
}
