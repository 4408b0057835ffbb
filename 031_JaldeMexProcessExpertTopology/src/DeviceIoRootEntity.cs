using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using ActionData = JaldeMex.ProcessExpert.Data.ActionData;
using System.Globalization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Abstract root entity class for all the DeviceIo type.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public abstract class DeviceIoRootEntity : EthernetBaseEntity, ITemplateUpdateable
    {/// <summary>
        /// Initializes a new instance of the <see cref="DeviceIoRootEntity"/> class.
        /// </summary>
        /// <param name="identifier">
        /// A <strong>identifier</strong> that specifies the name of the DeviceIo Root Entity.
        /// </param>
        protected DeviceIoRootEntity(string identifier)
            : base(identifier)
        {
        }

         /// <summary>
        /// Ethernet Devices which are eligible for creating the phycial connection
        /// </summary>
        /// <returns></returns>
        public override IList<EthernetDeviceInfo> GetEthernetDevicesForPhysicalConnection()
        {
            // This assumes the device is the first equipment. The `as` cast yields null if that
            // equipment is not a Device.
            IList<Device> list = new List<Device> { Equipments[0] as Device };
            return ConfigureDeviceHelper.FillEligibleNetwork(list);
        }

        /// <summary>
        /// Creates the Connection with the passed Ethernet network id.
        /// </summary>
        /// <param name="feedback">feedback object</param>
        public override void CreatePhysicalConnectionsBasedOnFeedback(IList<EthernetDeviceInfo> feedback)
        {
            // This uses the same single-device assumption as above.
            IList<Device> list = new List<Device> { Equipments[0] as Device };
            ConfigureDeviceHelper.CreatePhysicalConnectionsBasedOnFeedback(feedback, list);
        }

        /// <summary>
        /// Validates identifier to ensure that it is within the normal range and is not already in use.
        /// </summary>
        /// <param name="propName">The name of the property that is about to be changed.</param>
        /// <param name="value">The value that is about to be changed.</param>
        protected override void OnIdentifierChanging(string propName, string value)
        {
            // Validation is skipped while the current identifier is empty, so the first assignment
            // is never validated.
            if (!string.IsNullOrEmpty(Identifier))
            {
                ValidateIdentifier(this, value);
            }
            base.OnIdentifierChanging(propName, value);
        }

        /// <summary>
        /// Validates identifier to ensure that it is within the normal range and is not already in use.
        /// </summary>
        /// <param name="device">Device.</param>
        /// <param name="newIdentifier">Identifier.</param>
        /// <exception cref="IdentifierNotValidException">Thrown if Identifier is not valid.</exception>
        private static void ValidateIdentifier(
            DeviceIoRootEntity device,
            string newIdentifier)
        {
            string errorMsg;
            IEnumerable<DeviceIoRootEntity> collection = SvcExecutionContext.Current.DataProvider.All<DeviceIoRootEntity>();

            // The name must start with a letter and allow only underscores, with at most 32
            // characters. The library's message is replaced by this fixed text.
            if (newIdentifier.IsValid(true, true, Constants.IdentifierAllowedLength, out errorMsg) == false)
            {
                errorMsg = "The identifier\n- Must start with a letter.\n- Cannot contain any special character other than underscore ( _ ).\n- Length cannot exceed 32 characters.";
                // send error notification
                NotificationHelper.SendNotification(
                NotificationAction.Update.ToString(),
                device.FullPath,
                string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", newIdentifier, "Identifier is not valid."),
                "Modbus TCP Device-IO",
                    false);

                throw new IdentifierNotValidException(device, errorMsg);
            }

            // Uniqueness is checked against every DeviceIoRootEntity of any subtype, excluding
            // this device.
            if (IdentifierValidator.IsUnique(newIdentifier,device,collection,out errorMsg) == false)
            {
                // send error notification
                NotificationHelper.SendNotification(
                    NotificationAction.Update.ToString(),
                    device.FullPath,
                    string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", newIdentifier, "Identifier is not unique."),
                    "Modbus TCP Device-IO",
                    false);
                throw new IdentifierNotValidException(device, errorMsg);
            }
        }

        /// <summary>
        /// This variant only reports failures: it sends no notification and throws nothing. Passing
        /// null excludes no entity from the uniqueness check.
        /// </summary>
        public static bool ValidateIdentifier(string newIdentifier , out string errorMsg)
        {
            IEnumerable<DeviceIoRootEntity> collection = SvcExecutionContext.Current.DataProvider.All<DeviceIoRootEntity>();
            if (newIdentifier.IsValid(true, true, Constants.IdentifierAllowedLength, out errorMsg) == false)
            { 
                errorMsg = "The identifier\n- Must start with a letter.\n- Cannot contain any special character other than underscore ( _ ).\n- Length cannot exceed 32 characters.";
                return false;
            }

            if (IdentifierValidator.IsUnique(newIdentifier, null, collection, out errorMsg) == false)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Updates the template reference of the device and automatically deletes parameter mapping and interface links, if there is any parameter mapped to the device.
        /// </summary>
        /// <param name="templateIdentifier">The template to be updated</param>
        /// <param name="templateVersion">The version of the template to be updated</param>
        /// <param name="deletedInterfaceLinks">Passes back the interface links which are deleted during the update</param>
        public void UpdateTemplate(string templateIdentifier, string templateVersion, out IList<InterfaceLink> deletedInterfaceLinks)
        {
            // Delegates to the single equipment at index 0.
            Equipments[0].UpdateTemplate(templateIdentifier, templateVersion, out deletedInterfaceLinks);
        }

        public bool CanUpdate()
        {
            return Equipments[0].CanUpdate();
        }

        public override void LockHierarchyForModification()
        {
            // The root is locked first, then each equipment under its own identifier.
            this.LockForModification(Identifier);

            foreach (Equipment equipment in Equipments)
            {
                equipment.LockForModification(equipment.Identifier);
            }
        }

        /// <summary>
        /// Get all instances of type T connected in network with the network passed.
        /// </summary>
        /// <typeparam name="T">one of  CommunicationResource, CommunciationSocket, ConnectionPoint or Connector derivatives</typeparam>
        /// <param name="logicalEthernetNetwork">Ethernet network</param>
        /// <returns>List of CommunicationResources,CommunciationSocket,Connections or connectionPoints</returns>
        public override IList<T> GetCommunicationResourcesConnectedInNetwork<T>(LogicalEthernetNetwork logicalEthernetNetwork)
        {
            var result = new List<T>();

            foreach (LogicalConnectionPoint cp in logicalEthernetNetwork.ConnectionPoints)
            {
                // A resource matches when its parent's first Ethernet socket is the connection
                // point's socket. It is added once per matching point.
                result.AddRange(CommunicationResources.Where(c => c.Parent.AllEthernetSockets[0] == cp.CommunicationSocket).OfType<T>());
            }
            return result;
        }
    }
}
