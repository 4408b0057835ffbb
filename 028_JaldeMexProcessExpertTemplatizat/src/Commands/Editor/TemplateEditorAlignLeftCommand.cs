/*
 * Context menu command in a template editor that aligns the selected nodes on their left edges. It
 * relies on GraphElementAlignment and sets only the display texts, the icon and the alignment.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Command for align left
    /// </summary>
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.Editor, SharedBehaviorGroup = "AlignmentLeftObjectCommand", DisplayCategory = 80, DisplayOrder = 10)]
    public class TemplateEditorAlignLeftCommand : GraphElementAlignment
    {
        #region Methods

        /// <inheritdoc />
        public override void Initialize()
        {
            // The base setup runs first, so the icon, texts and alignment assigned afterwards take
            // precedence.
            base.Initialize();
            this.IconResourceKey = "IxTwsxAlignLeft";
            this.DisplayName = this.AdditionalInfo = Strings.AlignLeftEdges;
            // Left edges are the reference the base class aligns the nodes against.
            this.Alignment = NodeAlignment.Left;
        }
        #endregion
    }
}
