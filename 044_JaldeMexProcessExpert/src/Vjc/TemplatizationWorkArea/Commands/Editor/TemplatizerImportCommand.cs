/*
 * Adds an include from a file. The command binds to a VjcTemplatizerViewModel but works on the
 * TemplatizerViewModel that owns it, and it passes that owner to Helper.SelectFileToImport.
 */
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;


using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Support;
using System.Windows;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// It shares its behavior group with other commands bound under AddIncludeObjectCommand.
    /// </summary>
    [CommandBinding(typeof(VjcTemplatizerViewModel), CommandTriggers.InvokedFromSource, CommandInvokingEnvironments.InForeGround | CommandInvokingEnvironments.InUIContext, "Tws.$MainMenu", false, SharedBehaviorGroup = "AddIncludeObjectCommand",
            DisplayCategory = 50, DisplayOrder = 0)]
    public class TemplatizerImportCommand : Command
    {
        public new TemplatizerViewModel Target
        {
            get
            {
                // Target resolves through OwnerFrameViewModel, so Handle acts on the owning
                // templatizer rather than on the bound view model. The cast throws if the bound
                // target is not a VjcTemplatizerViewModel.
                return ((VjcTemplatizerViewModel)base.Target).OwnerFrameViewModel;
            }
            
        }

        /// <summary>
        /// Called when the command is initialized.
        /// </summary>
        public override void Initialize()
        {
            IconResourceKey = ToolsetIcons.IconString(ToolsetIcons.Tws2, ToolsetIcons.Entry.Item22);
            // The caption and the tooltip are the same text.
            DisplayName = AdditionalInfo = VjcTemplatizationTexts.AddInclude;
        }

        protected override void Handle()
        {
            Helper.SelectFileToImport(Target);
        }
    }
}
