/*
 * Open command for graph folders shown as tiles, which opens the explorer on the folder's model.
 * Initialize does all the work, copying the target group's model and frame into the inherited
 * Folder and Frame properties.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    /// <summary>
    /// Defined Command Invoked by JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.GraphGroupOpenExplorer
    /// </summary>
    [CommandBinding(typeof(GraphFolder), CommandTriggers.OpenCommand, CommandInvokingEnvironments.Tile, "TemplateExplorer", DisplayCategory = 1, DisplayOrder = 1)]
    public class GraphGroupOpenExplorer : OpenExplorer
    {
        /// <summary>
        /// Initialize method for OpenExplorer function 
        /// </summary>
        public override void Initialize()
        {
            // The binding names GraphFolder, but the cast is to GraphGroup, so it throws unless
            // the target is a GraphGroup or derives from it.
            var group = (GraphGroup) Target;
            DisplayName = string.Empty;
            Folder = group.Model;
            Frame = group.Frame;
        }
    }
}
