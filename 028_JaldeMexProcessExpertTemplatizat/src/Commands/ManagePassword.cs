/*
 * Offers a manage-password action on the graph root in the control group, listed before the
 * forgot-password entry of the same category. It is enabled only when the root model enforces
 * offline security. Running it asks the graph root to acquire a lock for password setting.
 */
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    [CommandBinding(typeof(ViewModels.GraphRoot), CommandTriggers.Click, CommandInvokingEnvironments.Desktop, 
        GroupType = typeof(ControlGroupCommand), DisplayOrder = 0, DisplayCategory=50)]
    public class ManagePassword : StaticTargetCommand
    {
        public override bool CanExecute()
        {
            var result = false;
            var grpRoot = Target as GraphRoot;
            if (grpRoot != null)
            {
                result = ((Root)grpRoot.Model).EnforceOfflineSecurity;
            }
            return result;
        }

        public override void Initialize()
        {
            DisplayName = TextResources.ManagePassword;
        }

        public override Result Execute()
        {
            var grpRoot = Target as GraphRoot;
            if (grpRoot != null)
            {
                grpRoot.AcquireLockForPasswordSetting(false, null);
            }
            
            // Success is returned even when the target is not a GraphRoot and nothing was done.
            return new Result { IsSuccess = true };
        }
    }
}
