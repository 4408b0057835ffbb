/*
 * Toolbar command in the systems explorer context that starts a backup of a PeSystemViewModel
 * target. Initialize sets the export icon and the Backup labels. CanExecute gates the command on
 * the user's role. Execute casts Target and calls its Backup.
 */
using System;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.SystemsWorkArea.Source.Resources;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    /// <summary>
    /// Command to open Backup of the system
    /// </summary>
    [CommandBinding(typeof(PeSystemViewModel), CommandTriggers.Toolbar, CommandInvokingEnvironments.App, Constants.SystemsExplorerContext, DisplayOrder = 4, DisplayCategory = 102)]
    public class BackupCommand : StaticTargetCommand
    {
        /// <summary>
        /// Overrides Execute method
        /// </summary>
        public override Result Execute()
        {
            ((PeSystemViewModel)Target).Backup();
            // Success is reported as soon as Backup returns; its outcome is not inspected.
            return new Result { IsSuccess = true };
        }

        /// <summary>
        /// Overrides CanExecute method
        /// </summary>
        public override bool CanExecute()
        {
            // Enabled only when the logged-in user's roles include this role name. The button
            // still stays visible, because ValidateVisibility always sets IsVisible.
            return ClientContext.Instance.Host.LogonService.LoggedInUser.Roles.Contains("ESX HDCS Engineer");
        }

        /// <summary>
        /// Overrides Initialize method
        /// </summary>
        public override void Initialize()
        {
            IconResourceKey = ApplicationImageConstants.Export;
            DisplayName = AdditionalInfo = SystemsTextResources.Backup;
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
