using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{    
    /// <summary>
    /// <p>
    /// Command used to invoke the Settings Dialog window for template explorer.
    /// </p>
    /// </summary>
    [CommandBinding(typeof(TemplateExplorer), CommandTriggers.RightClick, CommandInvokingEnvironments.Silverlight, null, DisplayCategory = 2147483647, DisplayOrder = 50), KeyInputGestureBinding(KeyData.F4)]
    [CommandBinding(typeof(TemplateExplorer), CommandTriggers.ShortcutKeyPressed, CommandInvokingEnvironments.Silverlight, null)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "The coupling is due to a framework behavior")]
    public class TemplateExplorerSettingsCommand : ExplorerCommand
    {
        /// <summary>
        /// Refreshes the information displayed by the command.
        /// </summary>
        public override void Initialize()
        {
            // The right-click binding uses int.MaxValue as DisplayCategory, so this entry sorts
            // into the last category of the menu.
            IconResourceKey = "IxSettings";
            DisplayName = TextResources.SWSettings;
            AdditionalInfo = TextResources.ExplorerLayoutSettings;
        }

        /// <summary>
        /// Performs the action of changing this.
        /// </summary>
        protected override void Handle()
        {
            // F4 and the context menu both open the same settings dialog.
            Context.Settings();
        }
    }
}
