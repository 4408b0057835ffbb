/*
 * Makes the inherited BaseTemplateEditorPasteCommand available through a CommandBinding on
 * TemplateEditorViewModel with the Etri_ContextMenu trigger and the Etenv_Tool environment. The
 * class adds no behaviour of its own.
 */
using Templatization.Contract;
using DataModel = JaldeMex.ProcessExpert.Data.Entity;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Contexts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// DisplayOrder 20 follows the copy variant's 10 within the shared DisplayCategory 83.
    /// </summary>
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.Etri_ContextMenu, CommandInvokingEnvironments.Etenv_Tool, "", DisplayOrder = 20, DisplayCategory = 83)]
    public class BaseTemplateEditorPasteContextMenuCommand : BaseTemplateEditorPasteCommand
    {
        public BaseTemplateEditorPasteContextMenuCommand()
            : base()
        {
        }
    }
}
