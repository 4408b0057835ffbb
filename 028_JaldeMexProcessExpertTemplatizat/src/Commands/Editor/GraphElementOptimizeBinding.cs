using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
	/// <summary>
    /// Available commands for <see cref="IOptimizedBindingElement"/> 
	/// </summary>
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.O)]
    [CommandBinding(typeof(IOptimizedBindingElement), CommandTriggers.PrimaryLeftClick | CommandTriggers.SecondaryLeftClick, CommandInvokingEnvironments.EditorWindow, null, DisplayCategory = 70, DisplayOrder = 20 )]
    [CommandBinding(typeof(IOptimizedBindingElement), CommandTriggers.Toolbar, CommandInvokingEnvironments.EditorWindow, null, DisplayCategory = 70, DisplayOrder = 20)]
    public class GraphElementOptimizeBinding : EditorServerCommand
    {
        /// <summary>
        /// Allow to optimize the binding on the selected item
        /// </summary>
        public override void Initialize()
        {
            // An edit command, so it is disabled while the template is read-only.
            this.IsEditCommand = true;
            this.IconResourceKey = "TwsChain";
            this.DisplayName =
                this.AdditionalInfo = Strings.OptimizeBindings;

            // The inner command captures the model and aggregate at initialization, so it must be
            // rebuilt when the target changes.
            this.InnerCommand = new OptimizeBlockBindings
            {
                Aggregate = this.Context.BaseTemplate,
                Target = ((ViewModelBase)Target).Model
            };
        }

        /// <summary>
        /// Determines whether this instance can execute.
        /// </summary>
        /// <returns></returns>
        protected override bool CanExecuteEditorCommand()
        {
            // Availability is left to the target, which decides whether its bindings can be
            // optimized.
            return ((IOptimizedBindingElement) this.Target).CanOptimizeBindings();
        }

        /// <summary>
        /// Determines whether this instance is visible.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </returns>
        protected override bool IsVisibleCommand()
        {
            // The command is shown only in a TemplateEditorViewModel; other editors hide it even
            // when the target supports optimizing.
            return this.Context.Editor is TemplateEditorViewModel;
        }
    }
}
