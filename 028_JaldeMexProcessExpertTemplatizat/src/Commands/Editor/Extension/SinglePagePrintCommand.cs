/*
 * Print-menu entry at category 0, order 51, that prints the template editor in single-page mode by
 * calling the target's Print.
 */
using System;
using System.Linq;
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
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.Editor, PeConstants.PrintMenuItem, DisplayCategory = 0, DisplayOrder = 51)]
    public class SinglePagePrintCommand : EditorCommand
    {
        public override void Initialize()
        {
            DisplayName = TextResources.PrintSingle;
            // Uses the same toolbox icon as the visible-page print command.
            IconResourceKey = PeConstants.Symbol.IxToolbox;
        }

        protected override void Handle()
        {
            // The mode is passed as the localized resource text TextResources.Single. The two
            // print commands differ only in this argument, their caption and their menu order.
            Target.Print(TextResources.Single);
        }
    }
}
