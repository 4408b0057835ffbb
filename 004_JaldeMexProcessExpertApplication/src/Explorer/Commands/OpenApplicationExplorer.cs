/*
 * Opens the application explorer for a system node in the systems explorer, from its context menu,
 * a double-click or the Enter key. Execute does not open anything itself: it builds a domain
 * object service for the node's frame and passes the private OpenExplorer overload to a helper
 * that validates the system's offline security password. That overload queries the system's lock
 * details through the same service and then opens the explorer in a work area. CanExecute allows
 * the command only for users granted the explorer action, and only while the node is neither being
 * edited nor busy.
 */
using System;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Source;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Services;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Helper;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer;
using WinApp = JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Search;
using System.Windows.Controls;
using System.Windows.Threading;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    /// <summary>
    /// Open Application explorer on system node
    /// </summary>
    [CommandBinding(typeof(JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.PeSystemViewModel),
        CommandTriggers.ContextItemClicked | CommandTriggers.DoubleClicked | CommandTriggers.KeyPressed,
        CommandInvokingEnvironments.DifferentWorkArea, "SystemsExplorer", DisplayOrder = 1, DisplayCategory = 1)]
    [KeyInputGestureBinding(KeyData.Enter)]
    public class OpenApplicationExplorer : OpenWorkFrame
    {
        /// <summary>
        /// Method to execute the command
        /// </summary>
        /// <returns>a successful result</returns>
        public override Result Execute()
        {
            Result result = new Result();
            result.IsSuccess = true;
            // The binding attribute limits targets to PeSystemViewModel, so this cast relies on
            // it; any other target would throw InvalidCastException.
            JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.PeSystemViewModel peSystemViewModel = (JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.PeSystemViewModel)this.Target;
            var system = peSystemViewModel.Model;
            // The service is scoped to the system and domain of the node's frame, with a fresh
            // Guid, an empty string and the default invoking environment.
            var objectService = new DomainObjectService(peSystemViewModel.Frame.System, peSystemViewModel.Frame.Domain, Guid.NewGuid(), string.Empty, default(CommandInvokingEnvironments));
            // OpenExplorer is passed here together with the node and the service; Execute itself
            // never opens the explorer.
            JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Helper.Helper.ValidateSystemOfflineSecurityPassword(peSystemViewModel, objectService, OpenExplorer, true, null);
            // The result is set to success before the validation call and is not changed
            // afterwards, so Execute reports success whatever the validation outcome.
            return result;
        }
        // Opens the explorer
        private void OpenExplorer(PeSystemViewModel systemViewModel, DomainObjectService objectService)
        {
            // The lock-details query goes through the service created in Execute and runs before
            // the explorer opens; its result is not read here.
            var getSystemLockDetails = new JaldeMex.ProcessExpert.Systems.Queries.GetSystemLockDetails { Target = systemViewModel.Model };
            objectService.ExecuteQuery(getSystemLockDetails);
            OpenExplorer(systemViewModel);
        }

        // Opens the application explorer in workspace
        private void OpenExplorer(PeSystemViewModel systemViewModel)
        {
            var system = systemViewModel.Model;
            // The default destination is the owner of the system node's frame, which is the work
            // area the node already lives in.
            var workingArea = ((ClientEssentials.UIFramework.ViewModelBase)systemViewModel).Frame.Owner;
            // When the command was invoked with OpenFrameArgs, their WorkArea replaces the
            // default, so callers can direct the explorer to a different work area.
            var openWorkFrameArgs = this.Arguments as OpenFrameArgs;
            if (openWorkFrameArgs != null)
            {
                workingArea = openWorkFrameArgs.WorkArea;
            }
            OpenFrameHelper.OpenApplicationExplorer(system, workingArea);
        }

        /// <summary>
        /// Method to decide whether command can execute or not
        /// </summary>
        /// <returns>true if the user may open the explorer and the system is idle</returns>
        public override bool CanExecute()
        {
            // The first gate is a permission check: the logged-in user's actions must include
            // "Application Explorer", otherwise the command stays disabled.
            if (!ClientContext.Instance.Host.LogonService.LoggedInUser.Actions.Contains("Application Explorer"))
                return false;
            var systemVM = (JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.PeSystemViewModel)this.Target;
            // Both flags must be false, so a node that is being edited or is busy cannot open the
            // explorer.
            return !systemVM.IsEditing && !systemVM.IsBusy;
        }

        /// <summary>
        /// Method to intialize the command
        /// </summary>
        public override void Initialize()
        {
            // The label is two resource strings joined by a single space, so it follows the
            // current resource language.
            this.DisplayName = (CommonResources.Resources.TextResources.ActionOpen + " " + ApplicationTextResources.LabelApplication);
            this.AdditionalInfo = CommonResources.Resources.TextResources.ApplicationExplorerHeader;
        }
    }
}
