/*
 * Context-menu command on a CompatiblePin in the browser that expands the pin's whole tree. It is
 * visible exactly when it can run, which is when TreeItems holds at least one item. Running it
 * always reports success.
 */
using System.Linq;
using JaldeMex.ProcessExpert.BaseLib;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Graph;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    [CommandBinding(typeof(CompatiblePin), CommandTriggers.ContextMenu, CommandInvokingEnvironments.Browser, "", DisplayOrder = 2, DisplayCategory = 0)]
    public class ExpandAll : StaticTargetCommand
    {
        private CompatiblePin CommandTarget
        {
            // Casts Target on every access, so a target of another type throws
            // InvalidCastException.
            get { return ((CompatiblePin)this.Target); }
        }
        public override bool CanExecute()
        {
            return CommandTarget.TreeItems.Any();
        }
        public override void ValidateVisibility()
        {
            // Visibility mirrors CanExecute, so a pin without tree items hides the entry rather
            // than showing it disabled.
            this.IsVisible = CanExecute();
        }

        public override void Initialize()
        {
            this.DisplayName = TextResources.ActionExpandAll;
            this.AdditionalInfo = TextResources.ActionExpandAll;
        }

        public override Result Execute()
        {
            this.CommandTarget.ExpandAllHierarchy();
            return new Result { IsSuccess = true };
        }
    }
}
