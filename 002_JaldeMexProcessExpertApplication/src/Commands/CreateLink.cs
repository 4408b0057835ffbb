/*
 * Links an interface of one instance to an interface of another through
 * Instantiation.Domain.CreateInterfaceLink, using the endpoints in CreateLinkArgs. It is bound to
 * right-click in the workspace control on both ApplicationInstance and AssetWorkSpace. The target
 * serves only to supply the path shown in notifications. A link-creation exception is caught and
 * reported as a notification and an audit failure, not thrown. The result is then returned with a
 * null Result and IsSuccess left at its default. On success the link is returned, and a
 * notification names both endpoints.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    [CommandBinding(typeof (ApplicationInstance), CommandTriggers.RightClick,
        CommandInvokingEnvironments.WorkspaceControl, "Application")]
    [CommandBinding(typeof (AssetWorkSpace), CommandTriggers.RightClick,
        CommandInvokingEnvironments.WorkspaceControl, "Application")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class CreateLink : StaticTargetCommandWithArgs
    {
        /// <summary>
        /// Trigger is set to right-click here, in addition to the binding attributes.
        /// </summary>
        public override void Initialize()
        {
            Trigger = CommandTriggers.RightClick;
            AdditionalInfo = "Create Link";
        }

        /// <summary>
        /// Arguments are not checked here, so a wrong argument type only shows up in Execute.
        /// </summary>
        public override bool CanExecute()
        { return true; }

        public override Result Execute()
        {
            ResultObject<InterfaceLink> result = new ResultObject<InterfaceLink>();
            // Stays empty when Target is neither an ApplicationInstance nor an AssetWorkSpace; the
            // notifications then carry an empty path.
            string targetFullPath = string.Empty;
            ApplicationInstance assetInstance = Target as ApplicationInstance;
            if (assetInstance != null)
            {
                targetFullPath = assetInstance.FullPath;
            }
            else
            {
                AssetWorkSpace assetWorkSpace = Target as AssetWorkSpace;
                if (assetWorkSpace != null)
                {
                    targetFullPath = assetWorkSpace.FullPath;
                }
            }

            // A direct cast: null arguments give a null here, and arguments of another type throw
            // InvalidCastException.
            CreateLinkArgs createLinkArgs = (CreateLinkArgs)Arguments;
            string executingMessage = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Link");
            NotificationHelper.SendNotification("Create Link", targetFullPath, executingMessage,
                                                "Instance", false);
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

            InterfaceLink interfaceLink = null;
            try
            {
                interfaceLink = Instantiation.Domain.CreateInterfaceLink(createLinkArgs.SourceInstance, createLinkArgs.SourceInterface,
                                                           createLinkArgs.DestinationInstance,
                                                           createLinkArgs.DestinationInterface);
            }
            catch (InterfaceLinkCreationException ex)
            {
                NotificationHelper.SendNotification("Create Link", targetFullPath, ex.Message,
                                                    "Instance", false);
                // The long-operation display is switched off before the failure is recorded with
                // "Completed with errors".
                SvcExecutionContext.Current.AuditProvider.DisableLongOperation();
                SvcExecutionContext.Current.AuditProvider.Failed("Completed with errors");
            }
            // Null here means creation failed, so the success message and "Completed" are skipped.
            if (interfaceLink != null)
            {
                result.IsSuccess = true;
                result.Result = interfaceLink;

                // For example, source P1 with interface Out and destination P2 with interface In
                // give "Link is created between P1[Out] and P2[In]".
                string message = string.Format(CultureInfo.InvariantCulture,
                                               "Link is created between {0}[{1}] and {2}[{3}]",
                                               createLinkArgs.SourceInstance.Identifier,
                                               createLinkArgs.SourceInterface.Identifier,
                                               createLinkArgs.DestinationInstance.Identifier,
                                               createLinkArgs.DestinationInterface.Identifier);
                NotificationHelper.SendNotification("Create Link", targetFullPath, message,
                                                    "Instance", false);

                SvcExecutionContext.Current.AuditProvider.Progress("Completed");
            }

            // On failure this result is returned without IsSuccess being set.
            return result;
        }
    }
}
