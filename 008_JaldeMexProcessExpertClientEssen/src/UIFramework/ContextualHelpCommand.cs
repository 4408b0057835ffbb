/*
 * Opens help for the wrap container that is in focus. Execute wraps the target view model's
 * GetContextualhelpinfo result in a HelpContext and passes it to OpenHelpFile, which chooses
 * between an error notification, the default help file and a specific help topic.
 */
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class ContextualHelpCommand : StaticTargetCommand
    {
        private WrapContainerViewModel targetVeiwModel;
        public string ContextualHelpId { get; set; }

        public ContextualHelpCommand(WrapContainerViewModel wrapView)
        {
            targetVeiwModel = wrapView;
        }

        public override Result Execute()
        {
            OpenHelpFile(new HelpContext(targetVeiwModel.GetContextualhelpinfo(), false, ""));
            return null;
        }

        private static void OpenHelpFile(HelpContext data)
        {
            // The checks run in order. An error message with no help items shows a notification.
            // No items without a message falls back to the default file. Otherwise only the first
            // item's file and mapping id are shown.
            if (data != null && !string.IsNullOrEmpty(data.ErrorMessage) && data.HelpItems.Count == 0) ContextualHelpService.ShowNotificationError(data);
            else if (data != null && data.HelpItems.Count == 0) ContextualHelpService.ShowDefaultHelpFile();
            else
            {
                // The temporary Control serves as the parent for Help.ShowHelp and is disposed
                // once that call returns.
                System.Windows.Forms.Control ctr = new System.Windows.Forms.Control();
                if (data != null) System.Windows.Forms.Help.ShowHelp(ctr, data.HelpItems[0].FilePath, data.HelpItems[0].MappingId);
                ctr.Dispose();
            }
        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            IconResourceKey = "IxHelpxMainBar";
            DisplayName = AdditionalInfo = TextResources.ToolTipContextualHelpExtratedwindow;
        }
    }
}
