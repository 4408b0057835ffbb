using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.TopologyWorkArea.Pe;
using JaldeMex.ProcessExpert.TopologyWorkArea.Repository;
using JaldeMex.ProcessExpert.TopologyWorkArea.UIFramework.Configuration;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{
    /// <summary>
    /// Bound to any IMultiExport target in the Export shared behaviour group, display order 1.
    /// </summary>
    [CommandBindingAttribute(typeof(IMultiExport), CommandTriggers.Default, CommandInvokingEnvironments.UserInterface, "TopologyExplorer", true, DisplayOrder = 1, SharedBehaviorGroup = "Export", GroupType = typeof(ExportCommandGroup))]
    public class MultiExportCommand : MultiCommand
    {
        public override void Initialize()
        {
            DisplayName = TextResources.LabelTopology;
            AdditionalInfo = TextResources.ExportSbkToolTip;
        }

        protected override void Handle()
        {
            // AllTargets carries every selected target, so one call exports the whole selection.
            Context.Export(AllTargets);
        }

        protected override bool IsVisibleCommand()
        {
            return true;
        }

        /// <summary>
        /// Determines if the command can be executed
        /// </summary>
        /// <returns>true if the command is ready to be executed, false otherwise</returns>
        public override bool CanExecute()
        {
            // Returning true keeps the command available with an empty selection, as the inline
            // comment states.
            return true;        // Export command should be allowed even if no entities are selected
        }
    }
}
