/*
 * Puts the copy behaviour inherited from BaseTemplateEditorCopyCommand into the editor's edit
 * menu. The class body is empty, so the binding attribute is all it adds.
 */
using System.ComponentModel.Composition;
using CommandBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandBindingAttribute;
using CommandInvokingEnvironments = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandInvokingEnvironments;
using CommandTriggers = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandTriggers;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Binds to TemplateEditorViewModel as a menu item under the edit-menu key in the model
    /// designer. DisplayOrder 50 in category 10 places it just before paste, which uses 55.
    /// </summary>
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.ModelDesigner, "Tws.$EditMenuItem", DisplayCategory = 10, DisplayOrder = 50)]    
    public class BaseTemplateEditorCopyMenuCommand : BaseTemplateEditorCopyCommand
    {
    }
}
