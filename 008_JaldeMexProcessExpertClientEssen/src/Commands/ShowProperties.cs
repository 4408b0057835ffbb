/*
 * Context menu command that shows the properties of an IUiPropertyDisplayer target and leaves both
 * the action and its enabled state to that target.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Enums;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    [CommandBinding(typeof(IUiPropertyDisplayer), ApplicableTriggers = CommandTriggers.HandleClick, 
           ApplicableEnvironments = CommandInvokingEnvironments.Desktop, BehaviorSelectionHint = "",
           DisplayCategory = 103, DisplayOrder = (int)ContextMenuOrder.Properties)]
    public class ShowProperties : StaticTargetCommand
    {
        public override Result Execute()
        {
            var target = this.Target as IUiPropertyDisplayer;
            target.ShowProperties();

            return new Result() { IsSuccess = true };
        }

        public override bool CanExecute()
        {
            var target = this.Target as IUiPropertyDisplayer;
            return target.CanShowProperties();
        }

        public override void Initialize()
        {
            this.DisplayName = TextResources.ActionProperties;
            this.AdditionalInfo = TextResources.ActionProperties;
        }

        public override void ValidateVisibility()
        {
            var target = this.Target as IUiPropertyDisplayer;
            // The command stays visible but disabled when the target cannot show properties yet
            // reports IsPropertiesVisible.
            IsVisible = CanExecute() || target.IsPropertiesVisible;
        }
    }
}
