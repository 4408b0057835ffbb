/*
 * Opens the topology explorer for a system selected in the systems explorer after a chain of
 * asynchronous checks. Execute starts an offline security password check through a helper, passing
 * OpenExplorer as the continuation. That continuation queries the system's lock details, then asks
 * whether the topology explorer can open. ProcessCanOpenTopologyExplorerResult then either opens
 * the frame or shows the reported reason through the dispatcher. CanExecute returns false unless
 * the logged-in user's actions contain "Topology Explorer".
 */
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.Systems.Queries;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Helper;
using JaldeMex.ProcessExpert.Topology.Queries;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.TopologyWorkArea.Source;
using System;
using System.Globalization;
using System.Windows;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Commands
{    
    using Helper = JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Helper.Helper;
    using Application = System.Windows.Application;
    [CommandBindingAttribute(typeof(ILazyParentViewModel), CommandTriggers.Default, CommandInvokingEnvironments.UserInterface, "SystemsExplorer", DisplayOrder = 2, DisplayCategory = 1)]
    [CommandBindingAttribute(typeof(PeSystemViewModel), CommandTriggers.Default, CommandInvokingEnvironments.UserInterface, "SystemsExplorer", DisplayOrder = 2, DisplayCategory = 1)]
    public class OpenTopologyExplorer : OpenWorkFrame
    {
        public override bool CanExecute()
        {
            // The action name is matched as an exact string in the logged-in user's action list.
            if (!ClientContext.Instance.Host.LogonService.LoggedInUser.Actions.Contains("Topology Explorer"))
            {
                return false;
            }
            return true;
        }
        public override Result Execute()
        {
            // The command is also bound to ILazyParentViewModel, but Execute casts to
            // PeSystemViewModel, so a target of the other type returns an unsuccessful result.
            PeSystemViewModel systemViewModel = Target as PeSystemViewModel;
            if (systemViewModel == null)
            {
                return new Result {IsSuccess = false};
            }
            PeSystem system = systemViewModel.Model;
            // The frame's system and domain scope this service, and Guid.NewGuid() gives it a new
            // identifier.
            DomainObjectService dos = new DomainObjectService(systemViewModel.Frame.System, systemViewModel.Frame.Domain, Guid.NewGuid(), string.Empty, CommandInvokingEnvironments.None);
            // Success here only means the check was started; the explorer opens later, if at all,
            // through the OpenExplorer continuation.
            Helper.ValidateSystemOfflineSecurityPassword(systemViewModel, dos, OpenExplorer, true, null);
            return new Result {IsSuccess = true};
        }
        void OpenExplorer(PeSystemViewModel systemViewModel, DomainObjectService objectService)
        {
            var serviceInvocation = objectService.ExecuteQuery(new GetSystemLockDetails { Target = systemViewModel.Model });
            // The lock-details result is ignored; the continuation only orders the next query
            // after this one completes.
            serviceInvocation.ProceedWith(x =>
            {
                OpenExplorer(systemViewModel);
            });
        }

        private void OpenExplorer(PeSystemViewModel systemViewModel)
        {
            PeSystem system = systemViewModel.Model;
            // This second service is scoped by the system's namespace rather than by the frame,
            // with an empty Guid.
            var domainObject = new DomainObjectService(system.Namespace, string.Empty, Guid.Empty, String.Empty, CommandInvokingEnvironments.None);
            var result = domainObject.ExecuteQuery(new CanOpenTopologyExplorer());
            // The work area is captured now for the continuation; OpenFrameArgs in Arguments can
            // replace it later.
            IWorkArea workArea = systemViewModel.Frame.Owner;
            result.ProceedWith(result1 => ProcessCanOpenTopologyExplorerResult(result1, system, workArea));
        }

        private void ProcessCanOpenTopologyExplorerResult(Result result, PeSystem system, IWorkArea workArea)
        {
            ResultObject<CanOpenTopologyExplorerResult> resultObject = result as ResultObject<CanOpenTopologyExplorerResult>;
            // A result of another type and an unsuccessful inner result both take the else branch.
            if (resultObject != null && resultObject.Result.IsSuccess)
            {
                // When the invoker supplied OpenFrameArgs, their work area replaces the frame
                // owner captured earlier.
                OpenFrameArgs args = Arguments as OpenFrameArgs;
                if (args != null)
                {
                    workArea = args.WorkArea;
                }
                OpenFrameHelper.OpenTopologyExplorer(system, workArea);
            }
            else
            {
                // The blocking message is run through the application dispatcher, so it is shown
                // on the UI thread whichever thread delivered the result.
                Application.Current.Dispatcher.Invoke(
                    new Action(() =>
                        {
                            // When the result had another type nothing is shown, so that failure
                            // ends without a message.
                            if(resultObject != null)
                                ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(null, resultObject.Result.Reason, resultObject.Result.Details,
                                                                                        TextResources.LicenseManagement, "StruxureWareGreenLogo16", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK);
                        }));
            }
        }


        public override void Initialize()
        {
            // The name and the tooltip are the same text: the localized open action and topology
            // label joined by one space.
            DisplayName = String.Format(CultureInfo.CurrentCulture, "{0} {1}", TextResources.ActionOpen, TextResources.LabelTopology);
            AdditionalInfo = String.Format(CultureInfo.CurrentCulture, "{0} {1}", TextResources.ActionOpen, TextResources.LabelTopology);
        }
    }
}
