/*
 * Inverts the current selection in the template editor from an edit-menu entry, with no key
 * gesture bound. Like select all, it raises IsSelectFromMenuActive around the editor call and
 * lowers it right after.
 */
using System.ComponentModel.Composition;
using CommandBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandBindingAttribute;
using CommandInvokingEnvironments = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandInvokingEnvironments;
using CommandTriggers = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandTriggers;
using Resource = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings;
using Icons = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Assets.Graphics.Icons;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Category 20, order 51 places invert directly after select none (50) in the same menu group.
    /// </summary>
    [CommandBinding(typeof(TemplateEditorViewModel), CommandTriggers.MenuItem, CommandInvokingEnvironments.ModelDesigner, "Tws.$EditMenuItem", DisplayCategory = 20, DisplayOrder = 51)]
    public class BaseTemplateEditorSelectInvertCommand : EditorCommand
    {
        #region Command Members

        public override void Initialize()
        {
            IconResourceKey = Icons.IxTwsxSelectInvert;
            DisplayName = Resource.LxMenuxInvertSelection;

        }

        /// <summary>
        /// The flag is true only during InvertSelect; setting it after the call or clearing it
        /// before would leave the call running without it.
        /// </summary>
        protected override void Handle()
        {
            this.Context.Editor.IsSelectFromMenuActive = true;
            this.Context.Editor.InvertSelect();
            this.Context.Editor.IsSelectFromMenuActive = false;
        }
        #endregion Command Members
    }
}
