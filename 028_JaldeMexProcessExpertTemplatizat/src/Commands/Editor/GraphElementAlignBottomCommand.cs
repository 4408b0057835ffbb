/*
 * Configures the shared GraphElementAlignment command to align selected nodes on their bottom
 * edges, using one string for both DisplayName and AdditionalInfo.
 */
using System.ComponentModel;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Contexts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.CanvasFoundation.Model;
using JaldeMex.ProcessExpert.CanvasFoundation.Core.Binder;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Properties;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// DisplayOrder 13 makes this the last of the four alignment commands in DisplayCategory 80.
    /// </summary>
    [CommandBinding(typeof(GraphElementViewModel), CommandTriggers.Etri_ContextMenu, CommandInvokingEnvironments.Etenv_Tool,
        SharedBehaviorGroup = "AlignmentBottomObjectCommand", DisplayCategory = 80, DisplayOrder = 13)]
    public class GraphElementAlignBottomCommand : GraphElementAlignment
    {
        public override void Initialize()
        {
            // base.Initialize runs first so that Editor and Node are resolved. Alignment is read
            // only later in Handle, which dispatches NodeAlignment.Bottom to AlignBottomEdges.
            base.Initialize();
            IconResourceKey = "IxTwsxAlignBottom";
            DisplayName = AdditionalInfo = Resources.Base.Strings.AlignBottomEdges;
            Alignment = NodeAlignment.Bottom;
        }
    }
}
