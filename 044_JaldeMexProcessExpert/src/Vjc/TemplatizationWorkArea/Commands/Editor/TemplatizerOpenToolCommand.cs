/*
 * Opens the participant selected in a templatizer by switching the TemplatizerViewModel's mode.
 * CanExecuteEditorCommand gates the command on a selected Genie and a live wrap connection.
 */
using System.Linq;
using JaldeMex.ProcessExpert.PresentationFramework.Command;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
using System.Windows;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Vjc.Templatization;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Support;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Commands.Editor
{
    [CommandBinding(typeof(TemplatizerViewModel), CommandTriggers.InvokedFromSource, CommandInvokingEnvironments.InForeGround | CommandInvokingEnvironments.InUIContext, null, false, SharedBehaviorGroup = "CallToolCommand",
         DisplayCategory = 50, DisplayOrder = 0)]
    public class TemplatizerOpenToolCommand : JaldeMex.ProcessExpert.vjc.TemplatizationWorkArea.Commands.Editor.TemplatizerCommand
    {
        /// <summary>
        /// Called when the command is initialized.
        /// <para>This is 
        /// invoked internally from the client framework after the command
        /// has been activated when binding is complete.
        /// At this point Context will have been set by the command infrastructure.
        /// </para>
        /// </summary>
        public override void Initialize()
        {
            DisplayName = VjcTemplatizationTexts.OpenParticipant;
            AdditionalInfo = VjcTemplatizationTexts.OpenSupervisionParticipant;
        }
        protected override void Handle()
        {
            // The mode switches only when a master item is selected and its detail collection
            // exists; otherwise Handle does nothing.
            if (Target.MasterSelected != null && Target.MasterSelected.DetailCollection != null)
            {
                Target.SwitchMode();
            }
        }

        /// <summary>
        /// The command is executable only while the detail view model has a SelectedGenie and
        /// WrapConnectionLost is false. This checks different state from Handle, so an executable
        /// command can still leave the mode unchanged.
        /// </summary>
        protected override bool CanExecuteEditorCommand()
        {
            return Target.DetailCollectionViewModel.SelectedGenie != null && !Target.WrapConnectionLost;
        }
    } 
}
