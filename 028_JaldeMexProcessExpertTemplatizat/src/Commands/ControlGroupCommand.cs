/*
 * Defines the command group that ClearPassword names as its GroupType, shown on a graph root in
 * the explorer. The group can execute only when the root template's EnforceOfflineSecurity flag is
 * set. Its Execute does nothing but report success.
 */
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    [CommandBinding(typeof(GraphRoot), CommandTriggers.Control, CommandInvokingEnvironments.Explorer, Segment = "", DisplayOrder = 60, DisplayCategory = 50)]
    public class ControlGroupCommand : CommandGroup
    {
        public override bool CanExecute()
        {
            bool result = false;

            GraphRoot target = this.Target as GraphRoot;
            if (target != null)
            {
                result = (target.Model as Templatization.Root).EnforceOfflineSecurity;
            }

            return result;
        }

        public override void PopulateGroup()
        {
            // PopulateGroup only empties InnerCommands; it adds no commands of its own.
            InnerCommands.Clear();
        }

        public override Result Execute()
        {
           return new Result() {IsSuccess = true };
        }

        public override void Initialize()
        {
            DisplayName = TextResources.ControlContituentPassword;
            // The group is always made visible and enabled at initialization, and Explode is
            // turned off.
            Explode = false;
            IsVisible = true;
            IsEnabled = true;
            base.Initialize();
        }
    }
}
