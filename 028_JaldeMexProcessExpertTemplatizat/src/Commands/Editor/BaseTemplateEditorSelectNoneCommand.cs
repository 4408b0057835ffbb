/*
 * Clears the whole selection in the template editor, reached by Ctrl+D or by an edit-menu entry.
 * Unlike select all and invert, Handle calls DeselectAll directly and never touches
 * IsSelectFromMenuActive.
 */
using System.ComponentModel.Composition;
using Command = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandAttribute;
using CommandBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandBindingAttribute;
using CommandInvokingEnvironments = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandInvokingEnvironments;
using CommandTriggers = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandTriggers;
using CommandVisibility = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandVisibility;
using DisplayCommand = JaldeMex.ProcessExpert.FoundationEssentials.Commands.DisplayCommandAttribute;
using KeyData = JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyData;
using KeyInputGestureBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyInputGestureBindingAttribute;
using ModifierKeys = JaldeMex.ProcessExpert.FoundationEssentials.Commands.ModifierKeys;
using Resource = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings;
using Icons = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Assets.Graphics.Icons;
using JaldeMex.ProcessExpert.FoundationEssentials.Architecture;
using JaldeMex.ProcessExpert.FoundationEssentials.Core.Mef;
using JaldeMex.ProcessExpert.FoundationEssentials.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using System.Windows;
using JaldeMex.ProcessExpert.Configuration;
using ErrorCode = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.StringsErrorCode;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// The key binding comes from this attribute together with the Ctrl+D gesture. The menu binding
    /// below carries only the MenuItem trigger, whereas select all lists both triggers in its menu
    /// binding.
    /// </summary>
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.KeyBinding, CommandInvokingEnvironments.ModelDesigner)]
    [KeyInputGestureBinding(ModifierKeys.Ctrl, KeyData.D)]
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.ModelDesigner, "Tws.$EditMenuItem", DisplayCategory = 20, DisplayOrder = 50)]
    public class BaseTemplateEditorSelectNoneCommand : EditorCommand
    {
        #region Command Members

        /// <summary>
        /// Only the icon and the display name are set; there is no AdditionalInfo, and no base
        /// initialization is called.
        /// </summary>
        public override void Initialize()
        {
            IconResourceKey = Icons.IxTwsxSelectNone;
            DisplayName = Resource.LxMenuxSelectNone;
        }

        /// <summary>
        /// A single call with no flag handling, so the editor sees this deselection the same way it
        /// would see one that did not come from the menu.
        /// </summary>
        protected override void Handle()
        {
            this.Context.Editor.DeselectAll();
        }
        #endregion Command Members
    }
}
