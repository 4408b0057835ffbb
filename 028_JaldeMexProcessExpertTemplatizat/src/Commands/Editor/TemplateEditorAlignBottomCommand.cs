/*
 * Context menu command in a template editor that aligns the selected nodes on their bottom edges.
 * It relies on GraphElementAlignment and sets only the display texts, the icon and the alignment.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Command for align bottom
    /// </summary>
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.Editor, SharedBehaviorGroup = "AlignmentBottomObjectCommand", DisplayCategory = 80, DisplayOrder = 13)]
    public class TemplateEditorAlignBottomCommand : GraphElementAlignment
    {
        #region Methods

        /// <inheritdoc />
        public override void Initialize()
        {
            // The base setup runs first, so the values assigned afterwards override anything it
            // sets.
            base.Initialize();
            this.IconResourceKey = "IxTwsxAlignBottom";
            this.DisplayName = this.AdditionalInfo = Strings.AlignBottomEdges;
            // The base class uses this value to choose which edge to align on.
            this.Alignment = NodeAlignment.Bottom;
        }
        #endregion
    }
}
