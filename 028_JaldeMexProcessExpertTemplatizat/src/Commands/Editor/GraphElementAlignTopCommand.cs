/*
 * Configures the shared GraphElementAlignment command to align selected nodes on their top edges,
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
    /// DisplayOrder 11 puts it second among the four alignment commands in DisplayCategory 80,
    /// after left.
    /// </summary>
    [CommandBinding(typeof(GraphElementViewModel), CommandTriggers.Etri_ContextMenu, CommandInvokingEnvironments.Etenv_Tool,
        SharedBehaviorGroup = "AlignmentTopObjectCommand", DisplayCategory = 80, DisplayOrder = 11)]
    public class GraphElementAlignTopCommand : GraphElementAlignment
    {
        public override void Initialize()
        {
            // base.Initialize runs first so that Editor and Node are resolved. Alignment is read
            // only later in Handle, which dispatches NodeAlignment.Top to AlignTopEdges.
            base.Initialize();
            IconResourceKey = "IxTwsxAlignTop";
            DisplayName = AdditionalInfo = Resources.Base.Strings.AlignTopEdges;
            Alignment = NodeAlignment.Top;
        }
    }
}
