using System;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Solver;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Implementation of Ethernet IO Device
    /// </summary>
    [Persistible, DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public class ModbusRootEntity : DeviceIoRootEntity, IDeletable<ModbusRootEntity>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ModbusRootEntity" /> class.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        public ModbusRootEntity(string identifier) : base(identifier)
        {

        }

        /// <summary>
        /// Gets the deletor instance of the root entity
        /// </summary>
        /// <returns> Returns the deletor instance</returns>
        public IDeletor<ModbusRootEntity> GetDeletor()
        {
            return this.ParentFolder;
        }

        /// <summary>
        /// Gets the confirmation message to ensure user to confirm delete operation
        /// </summary>
        /// <returns></returns>
        public string ConfirmationMessage()
        {
            return string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete {0}?", Identifier);
        }


        /// <summary>
        /// Creates a new topology entity
        /// </summary>
        /// <param name="templateIdentifier">template identifier</param>
        /// <param name="templateVersion">template version</param>
        /// <returns>
        /// A newly create root entity
        /// </returns>
        public static ModbusRootEntity Create(string templateIdentifier, string templateVersion)
        {
            var allEntity = SvcExecutionContext.Current.DataProvider.All<ModbusRootEntity>();
            // Leading '$' characters are stripped, so "$Foo" suggests names such as "Foo_"
            // followed by a number, unique among existing Modbus root entities.
            var suggestedName = templateIdentifier.TrimStart(new char[] { '$' });
            var identifier = allEntity.UniqueString(suggestedName + "_", dev => dev.Identifier);

            // The entity and its device share the same identifier.
            var rootEntity = new ModbusRootEntity(identifier);
            var deviceIo = new ModbusTcpDevice(identifier, templateIdentifier, templateVersion);
            rootEntity.AddEquipment(deviceIo);
            return rootEntity;
        }

        /// <summary>
        /// create an modbus root entity for the given identifier and template
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="templateIdentifier"></param>
        /// <param name="templateVersion"></param>
        /// <returns></returns>
        public static ModbusRootEntity Create(string identifier, string templateIdentifier, string templateVersion)
        {
            // The identifier is taken as given, with no uniqueness check, unlike the other Create
            // overload.
            var rootEntity = new ModbusRootEntity(identifier);
            var deviceIo = new ModbusTcpDevice(identifier, templateIdentifier, templateVersion);
            rootEntity.AddEquipment(deviceIo);
            return rootEntity;
        }

        /// <summary>
        /// get entity type of modbus device-io
        /// </summary>
        public override string EntityType
        {
            get
            {
                return "Modbus TCP Device-IO";
            }
        }
    }
}
