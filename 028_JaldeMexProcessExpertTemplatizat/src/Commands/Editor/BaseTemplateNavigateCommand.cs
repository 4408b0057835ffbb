/*
 * Moves from a nested template editor back to its parent, and is offered both in the main menu and
 * on the editor tool strip. The command is enabled only while the target editor has a
 * ParentTemplateEditor. Handle then asks the target to navigate there.
 */
using JaldeMex.ProcessExpert.BaseLib;
using JaldeMex.ProcessExpert.BaseLib.Entities;
using JaldeMex.ProcessExpert.BaseLib.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Data.Geometry;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor.Extension;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.Editor, "Tws.$MainMenu", DisplayOrder = 51, DisplayCategory = 75)]
    [CommandBinding(typeof(BaseTemplateEditorViewModel), CommandTriggers.ToolStrip, CommandInvokingEnvironments.Editor, null)]
    public class BaseTemplateNavigateCommand : EditorMultiCommand
    {
        public override void Initialize()
        {
            IconResourceKey = PeConstants.Symbol.IxGoToSource;
            // Flagged as a non-edit command, unlike the copy, paste and delete commands.
            IsEditCommand = false;
            DisplayName = TextResources.NavigateToParent;
            AdditionalInfo = TextResources.NavigateToParent;
        }

        protected override bool CanExecuteEditorCommand()
        {
            // A top-level editor has no parent, so the command is disabled there rather than
            // reaching Handle.
            return Target.ParentTemplateEditor != null;
        }

        protected override void Handle()
        {
            Target.NavigateToParent();
        }
    }
}
