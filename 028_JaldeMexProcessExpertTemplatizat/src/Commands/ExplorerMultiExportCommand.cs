/*
 * Adds a multi-export action to the right-click menu of ListBaseTemplate and GraphGroup items in
 * Silverlight, sharing the "ExplorerExportCommand" behavior group. Before exporting, it refuses
 * any list template that is locked for editing, then hands off to the inherited export.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// The ExplorerMultiExportCommand class.
    /// </summary>
    [CommandBinding(typeof(ListBaseTemplate), CommandTriggers.RightClick, CommandInvokingEnvironments.Silverlight, null, SharedBehaviorGroup = "ExplorerExportCommand", DisplayOrder = 0, DisplayCategory = 88)]
    [CommandBinding(typeof(GraphGroup), CommandTriggers.RightClick, CommandInvokingEnvironments.Silverlight, null, SharedBehaviorGroup = "ExplorerExportCommand", DisplayOrder = 0, DisplayCategory = 88)]

    public class ExplorerMultiExportCommand : MultiExportCommand
    {        
        /// <summary>
        /// Executes this instance.
        /// </summary> 
        public override Result Execute()
        {
            // On a GraphGroup target the as-cast yields null, so the lock check is skipped and
            // export goes ahead.
            var baseTemplate = Target as ListBaseTemplate;

            if (baseTemplate != null && baseTemplate.IsTemplateLockedForEditing())
            {
                // For a locked template, a failed Result is returned and base.Execute is never
                // reached, so no export runs.
                return new Result { IsSuccess = false};
            }
            return base.Execute();
        }
    }

}
