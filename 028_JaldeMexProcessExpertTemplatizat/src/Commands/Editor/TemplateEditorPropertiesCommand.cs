/*
 * Chooses the entity that the inherited InspectorPropertiesCommand shows from a template editor's
 * context menu. It picks the selected element's model, or the whole aggregate's model when nothing
 * is selected.
 */
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Contexts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.Templatization.Contract.Managed;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using DataModel = JaldeMex.ProcessExpert.Data.Entity;
using JaldeMex.ProcessExpert.Templatization.Contract;
using JaldeMex.ProcessExpert.CommonResources.Resources;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.Etri_ContextMenu, CommandInvokingEnvironments.Etenv_Tool, DisplayCategory = int.MaxValue, DisplayOrder = 50)]
    public class TemplateEditorPropertiesCommand : InspectorPropertiesCommand
    {
        #region Methods

        protected override DataModel GetEntityToInspect()
        {
            DataModel entiti = null;
            BaseTemplateEditorViewModel vm = (BaseTemplateEditorViewModel)Target;
            // Only index 0 of SelectionStack is used. For example, with two selected view models
            // the first one's Model is inspected, and an empty stack falls back to
            // AggregateViewModel.Model.
            if (vm.SelectionStack.Any())
            {
                entiti = (DataModel)vm.SelectionStack[0].Model;
            }
            else
            {
                entiti = (DataModel)vm.AggregateViewModel.Model;
            }
            return entiti;
        }

        #endregion
    }
}
