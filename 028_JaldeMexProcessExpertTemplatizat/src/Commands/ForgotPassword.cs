/*
 * Offers a forgot-password action on the graph root, grouped under the control group command. It
 * is enabled only when the root model reports its control entity as protected. Running it asks the
 * graph root view model to handle the forgotten offline password.
 */
using System;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using Templatization = JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    [CommandBindingAttribute(typeof(ViewModels.GraphRoot), CommandTriggers.Click, CommandInvokingEnvironments.Desktop, 
        GroupType = typeof(ControlGroupCommand), DisplayOrder = 2, DisplayCategory=50)]
    public class ForgotPassword : StaticTargetCommand
    {
        public override Boolean CanExecute()
        {
            var result = false;
            var grpRoot = Target as GraphRoot;
            if (grpRoot != null)
            {
                result = ((Templatization.Root)grpRoot.Model).IsControlEntityProtected;
            }
            return result;
        }

        public override void Initialize()
        {
            DisplayName = TextResources.ForgotPassword;
        }

        public override Result Execute()
        {
            var grpRoot = Target as GraphRoot;
            if (grpRoot != null)
            {
                grpRoot.ForgotOfflinePassword();
            }

            // Success is reported whether or not the target was a GraphRoot and anything was done.
            return new Result { IsSuccess = true };
        }
    }
}
