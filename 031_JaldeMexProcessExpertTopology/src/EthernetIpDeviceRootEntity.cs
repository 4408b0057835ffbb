/*
 * Root entity for an Ethernet IP device-IO. Each instance is built holding one EthernetIpDevice as
 * its equipment, with the same identifier and the given template. One factory derives a free
 * identifier from the template name, and the other takes the identifier as given. Deletion goes
 * through the parent folder acting as the deletor, and the confirmation text names the identifier.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using System.Globalization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// EthernetIp Device root entity.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    [Persistible]
    public class EthernetIpDeviceRootEntity : DeviceIoRootEntity, IDeletable<EthernetIpDeviceRootEntity>
    {
        #region public

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="identifier"></param>
        public EthernetIpDeviceRootEntity(string identifier) : base(identifier)
        {
        } 

        /// <summary>
        /// returns the Deletor entity for this deletable entity
        /// </summary>
        /// <returns>deletor</returns>
        public IDeletor<EthernetIpDeviceRootEntity> GetDeletor()
        {
            // ParentFolder serves as the deletor; a root with no parent folder yields null.
            return ParentFolder;
        }

        /// <summary>
        /// The confirmation message needed to give a different message for each deletable type.
        /// </summary>
        /// <returns></returns>
        public string ConfirmationMessage()
        {
            return string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete {0}?", this.Identifier);
        }
        /// <summary>
        /// Create an EthernetIpDeviceRootEntity instance
        /// </summary>
        /// <returns>EthernetIpDeviceRootEntity instance</returns>
        public static EthernetIpDeviceRootEntity Create(string templateIdentifier, string templateVersion)
        {  
            IEnumerable<EthernetIpDeviceRootEntity> existingIoDevices = SvcExecutionContext.Current.DataProvider.All<EthernetIpDeviceRootEntity>();

            // Leading '$' characters are stripped, so template '$Pump' yields the base 'Pump_'
            // that UniqueString checks against the identifiers of existing Ethernet IP roots.
            string devicePrefix = templateIdentifier.TrimStart('$');
            string identifiar = existingIoDevices.UniqueString(devicePrefix + "_", device => device.Identifier); ;
            
            EthernetIpDeviceRootEntity result = new EthernetIpDeviceRootEntity(identifiar);
            // Root and device share the identifier, and only the device stores the template
            // reference.
            EthernetIpDevice device1 = new EthernetIpDevice(identifiar, templateIdentifier, templateVersion);
            result.AddEquipment(device1);
            return result;
        }

        /// <summary>
        /// Create an EthernetIpDeviceRootEntity instance
        /// </summary>
        /// <returns>EthernetIpDeviceRootEntity instance</returns>
        public static EthernetIpDeviceRootEntity Create(string identifier, string templateIdentifier, string templateVersion)
        {
            // No uniqueness check is made here; the identifier is used exactly as passed.
            EthernetIpDeviceRootEntity result = new EthernetIpDeviceRootEntity(identifier);
            EthernetIpDevice device = new EthernetIpDevice(identifier, templateIdentifier, templateVersion);
            result.AddEquipment(device);
            return result;
        }
        #endregion
       #region Entity

        /// <summary>
        /// Same text as EthernetIpDevice.EntityType, so the root and its device report one entity
        /// type.
        /// </summary>
        public override string EntityType
        {
            get { return "Ethernet IP Device-IO"; }
        }
        #endregion
    }
}
