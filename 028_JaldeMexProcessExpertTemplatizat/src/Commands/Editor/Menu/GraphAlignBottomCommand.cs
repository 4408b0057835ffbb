/*
 * Configures the inherited alignment command for bottom-edge alignment. It supplies only an icon
 * key, a caption and NodeAlignment.Bottom; the alignment itself is inherited.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using yWorks.Algorithms;
using yWorks.Graph;
using yWorks.Layout;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor.Menu
{
    using Resource = Resources.Base;
    using TextResource = CommonResources.Resources.TextResources;
    using FoundationEssentials.Commands;

    /// <summary>
    /// Shown as a main-menu button of the graph control. The alignment entries share display
    /// category 10 and are ordered left, top, right, bottom (10 to 13).
    /// </summary>
    [FoundationEssentials.Commands.CommandBindingAttribute(typeof(Controls.YGraphTemplatizationControl), CommandTriggers.ButtonClick, CommandInvokingEnvironments.Template, "Tws.$MainMenu", DisplayCategory = 10, DisplayOrder = 13)]
    public class GraphAlignBottomCommand : GraphAlignmentCommand
    {
        public override void Initialize()
        {
            // base.Initialize runs first, so the values set after it replace any that the base may
            // assign to the same properties.
            base.Initialize();

            this.IconResourceKey = "IxTwsxAlignBottom";
            this.DisplayName = this.AdditionalInfo = Resource.Strings.AlignBottomEdges;
            this.Alignment = NodeAlignment.Bottom;
        }
    }
}
