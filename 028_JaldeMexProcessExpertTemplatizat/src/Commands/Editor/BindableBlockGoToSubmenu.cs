/*
 * Go-to submenu for graph blocks that adds one exclusion to BindableGoToSubmenu. When the target
 * is a GraphExtendedPortViewModel, the command is neither visible nor executable; for any other
 * target, the base class decides both.
 */
using System.ComponentModel.Composition;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using CommandBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandBindingAttribute;
using CommandInvokingEnvironments = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandInvokingEnvironments;
using CommandTriggers = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandTriggers;
using KeyData = JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyData;
using KeyInputGestureBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyInputGestureBindingAttribute;
using ModifierKeys = JaldeMex.ProcessExpert.FoundationEssentials.Commands.ModifierKeys;
using Icons = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Assets.Graphics.Icons;
using FunctionalResource = JaldeMex.ProcessExpert.CommonResources.Resources;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Bound to GraphBlockViewModel in the model designer's context menu, category 80, order 15.
    /// </summary>
    [CommandBinding(typeof(GraphBlockViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.ModelDesigner, DisplayCategory = 80, DisplayOrder = 15)]
    public class BindableBlockGoToSubmenu : BindableGoToSubmenu
    {
        #region ICommand Members
        protected override bool IsVisibleEditorCommand()
        {
            // The type test runs first, so the base visibility logic is never consulted for
            // extended ports.
            if (base.Target is GraphExtendedPortViewModel)  // Port are now viewModels
                return false;

            return base.IsVisibleEditorCommand();
        }

        /// <summary>
        /// Mirrors the visibility rule. The short-circuiting &amp;&amp; means
        /// base.CanExecuteEditorCommand is not called when the target is an extended port.
        /// </summary>
        protected override bool CanExecuteEditorCommand()
        {
            return (!(base.Target is GraphExtendedPortViewModel) && base.CanExecuteEditorCommand());
        }
        #endregion
    }
}
