/*
 * Context menu command in a template editor that aligns the selected nodes on their right edges.
 * It relies on GraphElementAlignment and sets only the display texts, the icon and the alignment.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Command for align right
    /// </summary>
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.Editor, SharedBehaviorGroup = "AlignmentRightObjectCommand", DisplayCategory = 80, DisplayOrder = 12)]
    public class TemplateEditorAlignRightCommand : GraphElementAlignment
    {
        #region Methods

        /// <inheritdoc />
        public override void Initialize()
        {
            // The base setup must come first; otherwise it could overwrite the values set below.
            base.Initialize();
            this.IconResourceKey = "IxTwsxAlignRight";
            this.DisplayName = this.AdditionalInfo =  Strings.AlignRightEdges;
            // Right edges become the reference line the base class aligns against.
            this.Alignment = NodeAlignment.Right;
        }
        #endregion
    }
}
