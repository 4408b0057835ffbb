/*
 * Builds the usage-warning text shown before a topology entity is changed, and asks the user to
 * confirm with a yes/no dialog. Each Get...Message method collects entities from the view model
 * and passes each one to FetchCrossDomainUse, which appends the usages found to one shared
 * StringBuilder. An entity may be the model itself, a device's physical resources, or the result
 * of a GetCommunicationResources or RetrieveMappableDevices query. Every query runs through
 * viewModel.Frame.DomainObjectService, so the view model's Frame must be set. ShowMessageDialog
 * splits a confirmation message at its first '?' to choose between a detailed dialog and a plain
 * one.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    #region Using directives...
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.Core.Queries;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Topology;
    using JaldeMex.ProcessExpert.Topology.Queries;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
    #endregion

    /// <summary>
    /// Message formatter class
    /// </summary>
    public class MessageFormatter : IMessageFormatter
    {
        /// <summary>
        /// Gets communication resource usage message.
        /// </summary>
        /// <param name="viewModel">View model.</param>
        /// <returns>Communication resource usage message.</returns>
        public string GetUsagesMessage(IViewModel viewModel)
        {
            // A single builder is shared across all resources, so FetchCrossDomainUse's Contains
            // check also drops descriptions already added for an earlier resource.
            var messageString = new StringBuilder();

            IDomainObjectService domainObjectService = viewModel.Frame.DomainObjectService;
            var getCommunicationResources = new GetCommunicationResources();
            getCommunicationResources.Target = viewModel.Model;
            // The cast assumes the query result is a ResultObjectList<CommunicationResource>; any
            // other result type throws InvalidCastException.
            var communicationResourceResult = (ResultObjectList<CommunicationResource>)domainObjectService.ExecuteQuery(getCommunicationResources).Result;
            // If the query fails, nothing is appended and the method returns an empty string.
            if (communicationResourceResult.IsSuccess)
            {
                foreach (CommunicationResource communicationResource in communicationResourceResult.Result)
                {
                    FetchCrossDomainUse(messageString, viewModel, communicationResource);
                }
            }

            // An empty string means no resource reported any usage.
            return messageString.ToString();
        }

        /// <summary>
        /// Gets physical resource usage message.
        /// </summary>
        /// <param name="viewModel">View model.</param>
        /// <returns>Physical resource usage message.</returns>
        public string GetPhysicalResourceUsageMessage(IViewModel viewModel)
        {
            var messageString = new StringBuilder();
            // Only a PhysicalResource model is checked; any other model gives an empty string.
            var physicalResource = viewModel.Model as PhysicalResource;
            if (null != physicalResource)
            {
                FetchCrossDomainUse(messageString, viewModel, physicalResource);
            }

            return messageString.ToString();
        }

        /// <summary>
        /// Append physical connection message
        /// </summary>
        /// <param name="message">Message</param>
        /// <param name="identifier">Identifier</param>
        /// <returns>Physical connection message</returns>
        public string AppendPhysicalConnectionMessage(StringBuilder message, string identifier)
        {
            // An empty message is left as it is, so nothing to report gets no header. For message
            // "- Link(s).\r\n" the formatted header goes first, then a newline, then the original
            // lines. The builder is changed in place as well as returned.
            if (message.Length > 0)
            {
                string connectionMessage = string.Format(CultureInfo.CurrentUICulture, TopologyTextResources.ChangingPhysicalConnectionMessage, identifier);
                message.Insert(0, connectionMessage);
                // The newline goes at the header's length, so it sits between the header and the
                // text that was already there.
                message.Insert(connectionMessage.Length, Environment.NewLine);
            }

            return message.ToString();
        }

        /// <summary>
        /// Returns communication device Usage message
        /// </summary>
        /// <param name="viewModel">View model</param>
        /// <returns>communication device Usage message</returns>
        public string GetCommunicationDeviceUsageMessage(IViewModel viewModel)
        {
            var messageString = new StringBuilder();
            var device = viewModel.Model as Device;
            // A device needs built-in communication sockets before its physical resources are
            // checked; a device without them adds nothing here.
            if (null != device && device.BuiltInCommunicationSockets.Any())
            {
                foreach (PhysicalResource physicalResource in device.PhysicalResources)
                {
                    FetchCrossDomainUse(messageString, viewModel, physicalResource);
                }
            }

            // This check is independent of the Device check, so a model that matches both adds
            // lines from both into the same builder.
            var ethernetBaseEntity = viewModel.Model as EthernetBaseEntity;
            if (null != ethernetBaseEntity)
            {
                IDomainObjectService domainObjectService = viewModel.Frame.DomainObjectService;
                var getCommunicationResources = new GetCommunicationResources();
                getCommunicationResources.Target = ethernetBaseEntity;
                var communicationResourceResult = (ResultObjectList<CommunicationResource>)domainObjectService.ExecuteQuery(getCommunicationResources).Result;

                foreach (CommunicationResource communicationResource in communicationResourceResult.Result)
                {
                    FetchCrossDomainUse(messageString, viewModel, communicationResource);
                }
            }

            return messageString.ToString();
        }

        /// <summary>
        /// Returns device IO hardware mapping usage message
        /// </summary>
        /// <param name="viewModel">View model</param>
        /// <returns>device IO hardware mapping usage message</returns>
        public string GetDeviceIoHardwareMappingUsageMessage(IViewModel viewModel)
        {
            var messageString = new StringBuilder();
            // A direct cast, so the view model must be a DeviceIoRootViewModel or this throws
            // InvalidCastException.
            var deviceIOViewModel = (DeviceIoRootViewModel)viewModel;
            // If DeviceIo is not a Device, the result is an empty string.
            var device = deviceIOViewModel.DeviceIo as Device;

            if (null != device)
            {
                FetchCrossDomainUse(messageString, viewModel, device);
            }

            return messageString.ToString();
        }

        /// <summary>
        /// Returns hardware mapping usage message
        /// </summary>
        /// <param name="viewModel">View model</param>
        /// <returns>Hardware mapping usage message</returns>
        public string GetHardwareMappingUsageMessage(IViewModel viewModel)
        {
            var messageString = new StringBuilder();
            // The view model must be an ExplorerNodeViewModel; if its model is not an
            // EthernetBaseEntity, the query target is null.
            var ethernetBaseEntity = ((ExplorerNodeViewModel)viewModel).Model as EthernetBaseEntity;
            IDomainObjectService domainObjectService = viewModel.Frame.DomainObjectService;
            var retrieveMappableDevices = new RetrieveMappableDevices();
            retrieveMappableDevices.Target = ethernetBaseEntity;

            var communicationResourceResult = (ResultObjectList<Device>)domainObjectService.ExecuteQuery(retrieveMappableDevices).Result;

            // Of the mappable devices, only those that are BaseDeviceIo are checked for usages.
            foreach (Device device in communicationResourceResult.Result.Where(r => r is BaseDeviceIo))
            {
                FetchCrossDomainUse(messageString, viewModel, device);
            }

            return messageString.ToString();
        }

        /// <summary>
        /// Returns device IO communication mapping usage message
        /// </summary>
        /// <param name="viewModel">View model</param>
        /// <returns>Device IO communication mapping usage message</returns>
        public string GetDeviceIoCommunicationMappingUsageMessage(IViewModel viewModel)
        {
            var messageString = new StringBuilder();
            var deviceIOViewModel = (DeviceIoRootViewModel)viewModel;
            var device = deviceIOViewModel.DeviceIo as Device;

            // Same socket rule as GetCommunicationDeviceUsageMessage, applied to the device held
            // by the DeviceIo root.
            if (null != device && device.BuiltInCommunicationSockets.Any())
            {
                foreach (PhysicalResource physicalResource in device.PhysicalResources)
                {
                    FetchCrossDomainUse(messageString, viewModel, physicalResource);
                }
            }

            return messageString.ToString();
        }

        /// <summary>
        /// Shows message dialog
        /// </summary>
        /// <param name="viewModel">View model</param>
        /// <param name="confirmationTitle">Confirmation title</param>
        /// <param name="confirmationMessage">Confirmation message</param>
        /// <returns>Message dialog result</returns>
        public bool ShowMessageDialog(IViewModel viewModel, string confirmationTitle, string confirmationMessage)
        {
            bool dialogResult;
            // The icon stays empty unless the view model is an InteractiveViewModelBase.
            string iconKey = string.Empty;
            // Example: "Delete X? - Link(s)." gives messageText "Delete X?" and details " -
            // Link(s).". With no '?', IndexOf returns -1, so messageText is "" and details is the
            // whole message.
            string messageText = confirmationMessage.Substring(0, confirmationMessage.IndexOf('?') + 1);
            string details = confirmationMessage.Substring(confirmationMessage.IndexOf('?') + 1);

            var interactiveViewModel = viewModel as InteractiveViewModelBase;
            if (null != interactiveViewModel)
            {
                iconKey = interactiveViewModel.IconResourceKey;
            }

            // Details that are empty or only whitespace go to the plain dialog, which shows the
            // whole confirmation message.
            if (!string.IsNullOrWhiteSpace(details))
            {
                // No is the default button; the method returns true only when the user picks Yes.
                dialogResult = ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(
                            viewModel.Frame,
                            messageText,
                            details,
                            confirmationTitle,
                            iconKey,
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Question,
                            MessageBoxResult.No) == MessageBoxResult.Yes;
            }
            else
            {
                // The model must be a BaseEntity or null; null leaves the name and description
                // empty.
                BaseEntity baseEntity = (BaseEntity)viewModel.Model;
                string identifierName = string.Empty;
                string identifierDescription = string.Empty;
                if (null != baseEntity)
                {
                    identifierName = baseEntity.Identifier;
                    identifierDescription = baseEntity.Description;
                }

                // The detail box shows the entity's identifier and description under the message.
                ClientEssentials.UIFramework.MessageBox.MessageBoxDetail details1 = ViewModelMessageServiceHelper.GetDetailMessageBox(identifierName, identifierDescription, iconKey, viewModel.Frame);
                if (viewModel is DeviceIoRootViewModel)
                {
                    details1.OverrideContentFill = true;
                }

                dialogResult = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                            viewModel.Frame,
                            confirmationMessage,
                            confirmationTitle,
                            iconKey,
                            MessageBoxButton.YesNo,
                            MessageBoxImage.Question,
                            MessageBoxResult.No,
                            details1)
                       == MessageBoxResult.Yes;
            }

            return dialogResult;
        }

        /// <summary>
        /// Cross domin uses.
        /// </summary>
        /// <param name="message">Message.</param>
        /// <param name="viewModel">View model.</param>
        /// <param name="entity">Base entity.</param>
        public static void FetchCrossDomainUse(StringBuilder message, IViewModel viewModel, BaseEntity entity)
        {
            // The usages come from the FetchCrossDomainUsage query in GetUsagesResult.
            ResultObjectList<Entity> usagesResult = GetUsagesResult(viewModel, entity);
            if (usagesResult.IsSuccess)
            {
                // Each result item must be a UsageContainer, or the cast throws. Distinct removes
                // repeats within this result, and the Contains check skips descriptions already in
                // the message. Contains is a substring test, so "Tag" is skipped once "- Tags(s)."
                // is present.
                foreach (string usageString in usagesResult.Result.Select(x => ((UsageContainer)x).UsageDescription).Distinct())
                {
                    if (!message.ToString().Contains(usageString))
                    {
                        // For example, "Alarm" is written as "- Alarm(s)." followed by a line
                        // break.
                        message.AppendLine(string.Format(CultureInfo.InstalledUICulture, "- {0}(s).", usageString));
                    }
                }
            }
        }

        /// <summary>
        /// Gets usages result
        /// </summary>
        /// <param name="viewModel">View model</param>
        /// <param name="entity">Base entity.</param>
        /// <returns>Result object list</returns>
        public static ResultObjectList<Entity> GetUsagesResult(IViewModel viewModel, BaseEntity entity)
        {
            IDomainObjectService domainObjectService = viewModel.Frame.DomainObjectService;
            var fetchCrossDomainUsage = new FetchCrossDomainUsage();
            fetchCrossDomainUsage.Target = entity;
            // The cast assumes the query returns a ResultObjectList<Entity>.
            var usagesResult = (ResultObjectList<Entity>)domainObjectService.ExecuteQuery(fetchCrossDomainUsage).Result;
            return usagesResult;
        }

        /// <summary>
        /// Append message
        /// </summary>
        /// <param name="usagesResult">usagesResult</param>
        /// <param name="message">message</param>
        /// <param name="communicationModuleIdentifier">communicationModuleIdentifier</param>
        public static void AppendMessage(ResultObjectList<Entity> usagesResult, StringBuilder message, string communicationModuleIdentifier)
        {
            // Both branches end up returning in the first iteration, so only the first distinct
            // description is used. Example: descriptions "Link" and "Tag", an empty message and
            // identifier "CM1" give "- Link(s) of " and then "CM1", each on its own line.
            foreach (string usageString in usagesResult.Result.Select(x => ((UsageContainer)x).UsageDescription).Distinct())
            {
               if (!message.ToString().Contains(usageString))
                    {
                        message.AppendLine(string.Format(CultureInfo.InstalledUICulture, "- {0}(s) of ", usageString));
                    }

                // This is always true after the block above, because the description is either
                // already present or was just appended.
                if (message.ToString().Contains(usageString))
                    {
                        message.AppendLine(communicationModuleIdentifier);
                        return;
                    }
            }
        }
    }

        /// <summary>
        /// Stores the deployment execution data
        /// </summary>
        public class DeploymentExecutionData
        {
            /// <summary>
            /// Gets or sets the ServiceHandler
            /// </summary>
            public object ServiceHandler { get; set; }

            /// <summary>
            /// Gets or sets the deployment file
            /// </summary>
            public string DeploymentFile { get; set; }

            /// <summary>
            /// Gets or sets the IpAddress of eX80 on which deployment will be perfomed
            /// </summary>
            public string IpAddress { get; set; }

            /// <summary>
            /// Gets or sets the deployment metadata
            /// </summary>
            public DeploymentMetadata Metadata { get; set; }
        }
}
