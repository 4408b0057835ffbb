/*
 * Selects every element in the template editor, reached by Ctrl+A or by an edit-menu entry. Handle
 * raises the editor's IsSelectFromMenuActive flag, calls SelectAll, then lowers the flag, so the
 * flag is true only while the selection runs.
 */
using System.ComponentModel.Composition;
using CommandBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandBindingAttribute;
using CommandInvokingEnvironments = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandInvokingEnvironments;
using CommandTriggers = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandTriggers;
using KeyData = JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyData;
using KeyInputGestureBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyInputGestureBindingAttribute;
using ModifierKeys = JaldeMex.ProcessExpert.FoundationEssentials.Commands.ModifierKeys;
using Resource = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings;
using Icons = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Assets.Graphics.Icons;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// This first binding registers the key binding alone, paired with the Ctrl+A gesture below.
    /// The second binding adds the menu item in category 20, order 20, ahead of select none (50)
    /// and invert (51).
    /// </summary>
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.KeyBinding, CommandInvokingEnvironments.ModelDesigner)]
    [KeyInputGestureBinding(ModifierKeys.Ctrl, KeyData.A)]
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.MenuItem | CommandTriggers.KeyBinding, CommandInvokingEnvironments.ModelDesigner, "Tws.$EditMenuItem", DisplayCategory = 20, DisplayOrder = 20)]
    public class BaseTemplateEditorSelectAllCommand : EditorCommand
    {
        #region Command Members

        /// <summary>
        /// Sets only the icon and the display name; no availability check is overridden here.
        /// </summary>
        public override void Initialize()
        {
            IconResourceKey = Icons.IxTwsxSelectAll;
            DisplayName = Resource.LxMenuxSelectAll;

        }

        /// <summary>
        /// Order matters: the flag must be set before SelectAll and cleared after it, keeping it
        /// true during the call and false otherwise.
        /// </summary>
        protected override void Handle()
        {
            this.Context.Editor.IsSelectFromMenuActive = true;
            this.Context.Editor.SelectAll();
            this.Context.Editor.IsSelectFromMenuActive = false;
        }
        #endregion Command Members

    }
}
