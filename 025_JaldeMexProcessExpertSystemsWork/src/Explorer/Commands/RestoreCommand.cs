using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    /// <summary>
    /// Command to open Restore of the system
    /// </summary>
    [CommandBinding(typeof(GroupViewModel), CommandTriggers.Toolbar, CommandInvokingEnvironments.App, Constants.SystemsExplorerContext, DisplayOrder = 4, DisplayCategory = 101)]
    public class RestoreCommand : StaticTargetCommand
    {
        /// <summary>
        /// Overrides Execute method
        /// </summary>
        public override Result Execute()
        {
            ((GroupViewModel)Target).Restore();
            // Success is reported once Restore has been called on the target group.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Overrides CanExecute method
        /// </summary>
        public override bool CanExecute()
        {
            // Restore has no role check, so every user can run it, unlike Backup and Delete.
            return true;
        }

        /// <summary>
        /// Overrides Initialize method
        /// </summary>
        public override void Initialize()
        {
            IconResourceKey = ApplicationImageConstants.Import;
            // The same text serves as both the display name and the tooltip text.
            DisplayName = AdditionalInfo = SystemsTextResources.Restore;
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
