/*
 * Offers a control command on a graph root that clears the stored access-phrase password of a
 * templatization root. CanExecute enables it only when the target's model is a
 * Templatization.Root, the IsOfflineSecurityEnabled query returns a boolean result of false, and
 * the root has a non-blank AccessPhraseHash. Execute then passes the work to the graph root's
 * password-setting lock.
 */
using System;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    [CommandBinding(typeof(GraphRoot), CommandTriggers.Control, CommandInvokingEnvironments.Explorer, Segment = "", DisplayOrder = 1, DisplayCategory = 50, GroupType = typeof(ControlGroupCommand))]
    public class ClearPassword : StaticTargetCommand
    {
        #region Overridden methods

        public override bool CanExecute()
        {
            bool result = false;

            GraphRoot target = this.Target as GraphRoot;
            if (target != null)
            {
                var rootTemplate = target.Model as Templatization.Root;

                if (rootTemplate != null)
                {
                    // The query result is cast with as, so a result that is not a
                    // ResultValue<bool> leaves enforceResult null and the command disabled.
                    var enforceResult = target.Frame.DomainObjectService.ExecuteQuery(new IsOfflineSecurityEnabled()).Result as ResultValue<bool>;
                    result = enforceResult != null && !enforceResult.Result && !String.IsNullOrWhiteSpace(rootTemplate.AccessPhraseHash);
                    if (!result)
                    {
                        // The reason is set only when a Templatization.Root target fails the
                        // check; a non-GraphRoot target or another model type returns false with
                        // no reason.
                        this.ReasonIfDisabled = TextResources.ClearPasswordDisabledMessage;
                    }
                }
            }

            return result;
        }

        public override void Initialize()
        {
            DisplayName = TextResources.ClearPassword;
        }

        public override Result Execute()
        {
            GraphRoot graphRoot = this.Target as GraphRoot;

            if (graphRoot != null)
            {
                graphRoot.AcquireLockForPasswordSetting(true, null);
            }

            // Success is reported even when the target is not a GraphRoot and nothing was done.
            return new Result() { IsSuccess = true };
        }
        #endregion
    }
}
