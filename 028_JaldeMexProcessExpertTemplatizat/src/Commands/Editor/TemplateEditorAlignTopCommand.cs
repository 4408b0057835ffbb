/*
 * Context menu command in a template editor that aligns the selected nodes on their top edges. It
 * relies on GraphElementAlignment and sets only the display texts, the icon and the alignment, and
 * it comes first in this alignment group.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

    /// <summary>
    /// Command for align top
    /// </summary>
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.Editor, SharedBehaviorGroup = "AlignmentTopObjectCommand", DisplayCategory = 80, DisplayOrder = 11)]
    public class TemplateEditorAlignTopCommand : GraphElementAlignment
    {
        #region Methods

        /// <inheritdoc />
        public override void Initialize()
        {
            // The base setup runs before the specific values, so these assignments are the ones
            // that remain.
            base.Initialize();
            this.IconResourceKey = "IxTwsxAlignTop";            
            this.DisplayName = this.AdditionalInfo = Strings.AlignTopEdges;
            // Top edges are the reference the base class uses.
            this.Alignment = NodeAlignment.Top;
        }
        #endregion
    }
}
