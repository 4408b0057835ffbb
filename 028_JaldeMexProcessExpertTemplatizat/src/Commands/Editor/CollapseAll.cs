/*
 * Template-manager context-menu command that collapses the whole tree under a CompatiblePin.
 * ValidateVisibility reuses CanExecute, so the command is shown only while the pin is expanded and
 * has tree items. Execute calls CollapseAllHierarchy and always reports success.
 */
using System.ComponentModel.Composition;
using System.Linq;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using FunctionalResource = JaldeMex.ProcessExpert.CommonResources.Resources;
using Icons = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Assets.Graphics.Icons;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using CommandInvokingEnvironments = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandInvokingEnvironments;
using CommandTriggers = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandTriggers;
using KeyData = JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyData;
using KeyInputGestureBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyInputGestureBindingAttribute;
using ModifierKeys = JaldeMex.ProcessExpert.FoundationEssentials.Commands.ModifierKeys;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Bound to CompatiblePin in the template manager's context menu, category 0, order 2.
    /// </summary>
    [CommandBinding(typeof(CompatiblePin), CommandTriggers.ContextMenu, CommandInvokingEnvironments.TemplateManager, "", DisplayOrder = 2, DisplayCategory = 0)]
    public class CollapseAll : StaticTargetCommand
    {
        #region Properties

        /// <summary>
        /// Casts Target on every access; a target that is not a CompatiblePin throws
        /// InvalidCastException.
        /// </summary>
        CompatiblePin CommandTarget
        {
            get { return (CompatiblePin)Target; }
        }

        #endregion Properties

        #region ICommand Members

        /// <summary>
        /// Example: an expanded pin with no TreeItems returns false, and so does a collapsed pin
        /// that has items; both conditions must hold.
        /// </summary>
        public override bool CanExecute()
        {
            return CommandTarget.TreeItems.Any() && CommandTarget.IsExpanded;
        }

        /// <summary>
        /// Visibility and executability are the same test, so the item disappears rather than
        /// showing disabled.
        /// </summary>
        public override void ValidateVisibility()
        {
            this.IsVisible = CanExecute();
        }

        /// <summary>
        /// The display name and the extra info share the ActionCollapseAll text; no icon is set.
        /// </summary>
        public override void Initialize()
        {
            this.DisplayName = FunctionalResource.TextResources.ActionCollapseAll;
            this.AdditionalInfo = FunctionalResource.TextResources.ActionCollapseAll;
        }

        public override Result Execute()
        {
            // Collapses the whole hierarchy under the pin, not only its first level.
            CommandTarget.CollapseAllHierarchy();

            // Success is unconditional; nothing returned by CollapseAllHierarchy is checked.
            return new Result() { IsSuccess = true };
        }

        #endregion ICommand Members
    }
}
