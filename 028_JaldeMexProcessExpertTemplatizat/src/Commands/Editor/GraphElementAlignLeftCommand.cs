/*
 * Configures the shared GraphElementAlignment command to align selected nodes on their left edges,
 * using one string for both DisplayName and AdditionalInfo.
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
    /// DisplayOrder 10 makes this the first of the four alignment commands in DisplayCategory 80.
    /// </summary>
    [CommandBinding(typeof(GraphElementViewModel), CommandTriggers.Etri_ContextMenu, CommandInvokingEnvironments.Etenv_Tool,
        SharedBehaviorGroup = "AlignmentLeftObjectCommand", DisplayCategory = 80, DisplayOrder = 10)]
    public class GraphElementAlignLeftCommand : GraphElementAlignment
    {
        public override void Initialize()
        {
            // base.Initialize runs first so that Editor and Node are resolved. Alignment is read
            // only later in Handle, which dispatches NodeAlignment.Left to AlignLeftEdges.
            base.Initialize();
            IconResourceKey = "IxTwsxAlignLeft";
            DisplayName = AdditionalInfo = Resources.Base.Strings.AlignLeftEdges;
            Alignment = NodeAlignment.Left;
        }
    }
}
