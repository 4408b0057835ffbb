/*
 * Updates a graph element from the context menu by calling Update on it with no replacement
 * template. Initialize prepares an UpdateElement inner command on the target's model within the
 * context's base template. The command is hidden for extended ports.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.Templatization.Commands;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

    /// <summary>
    /// The graph element updateable command.
    /// </summary>
    [CommandBinding(typeof(IGraphElementUpdateable), CommandTriggers.ContextMenu, CommandInvokingEnvironments.Editor, DisplayCategory = 90, DisplayOrder = 10)]
    public class GraphElementUpdateableCommand : EditorServerCommand
    {
        #region Public Methods and Operators

        /// <inheritdoc />
        public override void Initialize()
        {
            // Updating changes the template, so the command counts as an edit.
            this.IsEditCommand = true;
            this.DisplayName = Strings.LxUpdate;
            this.IconResourceKey = "IxUpdate";

            // The Target cast requires the bound target to derive from ViewModelBase, and
            // Reference is left null.
            this.InnerCommand = new UpdateElement
                                    {
                                        Aggregate = this.Context.BaseTemplate,
                                        Target = ((ViewModelBase)this.Target).Model,
                                        Reference = null
                                    };
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override bool IsVisibleCommand()
        {
            // Extended ports never offer Update.
            return !(this.Target is GraphExtendedPortViewModel);
        }

        /// <inheritdoc />
        protected override void Handle()
        {
            ((IGraphElementUpdateable)this.Target).Update(null);
        }

        #endregion
    }
}
