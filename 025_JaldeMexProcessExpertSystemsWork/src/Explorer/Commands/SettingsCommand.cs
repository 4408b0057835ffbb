using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    /// <summary>
    /// Command to open settings of the system
    /// </summary>
    [CommandBinding(typeof(PeSystemViewModel), CommandTriggers.Toolbar, CommandInvokingEnvironments.App, Constants.SystemsExplorerContext, DisplayOrder = 5, DisplayCategory = 102)]
    public class SettingsCommand : StaticTargetCommand
    {
        /// <summary>
        /// Overrides Execute method
        /// </summary>
        public override Result Execute()
        {
            ((PeSystemViewModel)Target).OpenSettings();
            // Success is reported once OpenSettings has been called on the target system.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Overrides CanExecute method
        /// </summary>
        public override bool CanExecute()
        {
            // No role check applies here. Any user can open system settings.
            return true;
        }

        /// <summary>
        /// Overrides Initialize method
        /// </summary>
        public override void Initialize()
        {
            // No icon key is set here, unlike the backup and restore commands.
            DisplayName = AdditionalInfo = SystemsTextResources.Settings;
        }

        /// <summary>
        /// Overrides ValidateVisibility method
        /// </summary>
        public override void ValidateVisibility()
        {
            IsVisible = true;
        }
    }
}
