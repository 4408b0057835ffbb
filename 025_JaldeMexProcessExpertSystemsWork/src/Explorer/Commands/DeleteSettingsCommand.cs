/*
 * Removes bookmark/page settings from a selected list item, triggered by the Delete key or by the
 * program action. Execute does not remove anything itself. It reaches the settings dialog's list
 * view model through the first target and calls DeleteBookmarkPageSettings, which decides what is
 * removed. The command is always executable and always visible.
 */
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.CommonResources.Resources.KeyboardStatusHandler;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.Controls.MessageBox;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.System;
using JaldeMex.ProcessExpert.FoundationEssentials.Reflection;

using JaldeMex.ProcessExpert.ClientEssentials.MessageBox;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer;
using Key = System.Windows.Input.Key;


namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Commands
{
    /// <summary>
    /// Deletes the bookmark/page settings from project
    /// </summary>
    [KeyInputGestureBinding((KeyData)Key.Delete)]
    [CommandBinding(typeof(BookMarkPageViewModel),
                   CommandTriggers.ListItemSelected,
                   CommandInvokingEnvironments.ProgramAction,
                   "SystemsExplorer",
                   DisplayOrder= 5, DisplayCategory = 102, SharedBehaviorGroup = "Delete")]
    public class DeleteSettingsCommand : StaticMultitargetCommand
    {

        /// <summary>
        /// Only the first Target is used, cast directly, so a target of another type throws
        /// InvalidCastException. The handler receives a new, empty RoutedEventArgs.
        /// </summary>
        public override Result Execute()
        {

            ((BookMarkPageViewModel)Target).ParentViewModel.SettingsDialogViewModel.BookmarkPageListViewModel.DeleteBookmarkPageSettings(new RoutedEventArgs());

            return new Result { IsSuccess = true };

        }

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
            IconResourceKey = "IxDelete";
            // The chained assignment gives AdditionalInfo and DisplayName the same resource
            // string.
            DisplayName = AdditionalInfo = TextResources.Delete;
        }

        public override void ValidateVisibility()
        {
            IsVisible = true;
        }

    }
}
