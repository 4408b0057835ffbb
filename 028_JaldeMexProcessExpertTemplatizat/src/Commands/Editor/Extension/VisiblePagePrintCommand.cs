/*
 * Print-menu entry at category 0, order 50, that prints the visible page of the template editor by
 * calling the target's Print.
 */
using System.Windows;
using System.Windows.Input;

using JaldeMex.ProcessExpert.BaseLib;
using JaldeMex.ProcessExpert.BaseLib.Entities;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor.Extension
{
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.Editor, PeConstants.PrintMenuItem, DisplayCategory = 0, DisplayOrder = 50)]
    public class VisiblePagePrintCommand : EditorCommand
    {
        public override void Initialize()
        {
            DisplayName = TextResources.PrintVisible;
            // Uses the same toolbox icon as the single-page print command.
            IconResourceKey = PeConstants.Symbol.IxToolbox;
        }

        protected override void Handle()
        {
            // The mode is passed as the localized resource text TextResources.Visible. The
            // single-page command passes TextResources.Single to the same method.
            Target.Print(TextResources.Visible);
        }
    }
}
