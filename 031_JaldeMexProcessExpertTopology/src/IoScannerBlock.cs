/*
 * Holds the configuration of one I/O scanning block and ties it to an owning
 * LogicalConfigurationElement. It stores descriptions, a service type, read and write address and
 * size lists with their totals, device identification and network settings, and an order value.
 * Every settable property follows one pattern: compare with the current value, store the new
 * value, then call OnModified with the key, the new value and the old value. Because of that
 * check, a change is reported only when something differs. Read and Write move the same set of
 * values through the externalization reader and writer after the base entity's own data, and
 * derived blocks extend both. TotalSize is derived from the two stored totals rather than stored.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Exceptions;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Solver;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Exceptions;

namespace JaldeMex.ProcessExpert.Topology
{
    [Persistible]   
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
    public abstract class IoScannerBlock : BaseEntity 
    {
        #region Fields

        [Persistent]
        string readDescription;
        [Persistent]
        string writeDescription;
        [Persistent]
        [DataMember(Name = "Owner")]
        Reference<LogicalConfigurationElement> owner;
        [Persistent]
        string serviceType;
        [Persistent]
        IList<string> readAddresses;
        [Persistent]
        IList<string> writeAddresses;
        [Persistent]
        IList<string> readSizes;
        [Persistent]
        IList<string> writeSizes;
        [Persistent]
        int totalReadSize;
        [Persistent]
        int totalWriteSize;
        [Persistent]
        int deviceId;
        [Persistent]
        bool enableDHCP;
        [Persistent]
        bool identifyByDeviceName;
        [Persistent]
        string dtmDeviceName;
        [Persistent]
        string macAddress;
        [Persistent]
        string deviceAddress;
        [Persistent]
        int order;

        #endregion

        #region Constructor

        /// <summary>
        /// Every list starts empty rather than null, so Write and the joins in
        /// ServerIoScannerBlock.Update see an empty list on a new block. Because the lists are
        /// assigned through their setters, and the reference check differs from the null fields,
        /// OnModified is already called for each list during construction.
        /// </summary>
        protected IoScannerBlock(LogicalConfigurationElement owner)
        {            
            this.ReadAddresses = new List<string>();
            this.WriteAddresses = new List<string>();
            this.ReadSizes = new List<string>();
            this.WriteSizes = new List<string>();
            this.Owner = owner;
        }
        #endregion

        #region Properties

        [DataMember]
        [Persistent]
        public string ReadDescription 
        {
            get { return this.readDescription; }
            set
            {
                // Strings compare by value here, so assigning an equal string, even a different
                // instance, raises nothing.
                if (this.readDescription != value)
                {
                    var temp = this.readDescription;
                    this.readDescription = value;
                    // The last argument is true here and in most properties; ReadSizes, WriteSizes
                    // and the derived IoScannerElement pass false instead.
                    OnModified("ReadDescription", value, temp, true);
                }
            }
        }

        [DataMember]
        [Persistent]
        public string WriteDescription        
        {
            get { return this.writeDescription; }
            set
            {
                if (this.writeDescription != value)
                {
                    var temp = this.writeDescription;
                    this.writeDescription = value;
                    OnModified("WriteDescription", value, temp, true);
                }
            }
        }
        [Persistent]
        public LogicalConfigurationElement Owner 
        { 
            get 
            { 
                return this.owner; 
            }
            // The internal setter means that outside the assembly the owner can only come from the
            // constructor. Read and Write do not carry it, so after Read it stays whatever the
            // constructor set.
            internal set
            {
                if (this.owner != value)
                {
                    var temp = this.owner;
                    this.owner = value;
                    OnModified("Owner", value, temp, true);
                }
            }
        }

        [DataMember]
        [Persistent]
        public string ServiceType 
        {
            get { return this.serviceType; }
            internal set
            {
                if (this.serviceType != value)
                {
                    var temp = this.serviceType;
                    this.serviceType = value;
                    OnModified("ServiceType", value, temp, true);
                }
            }
        }

        [Persistent]
        [DataMember]
        public IList<string> ReadAddresses 
        {
            get { return this.readAddresses; }
            internal set
            {
                // Change is detected by reference, not by content. Assigning a new list with equal
                // items still raises OnModified, while adding to or removing from the returned
                // list in place raises nothing. ServerIoScannerBlock.Update compares joined
                // contents first so that equal lists are not reassigned.
                if (!object.ReferenceEquals(this.readAddresses, value))
                {
                    var temp = this.readAddresses;
                    this.readAddresses = value;
                    OnModified("ReadAddresses", value, temp, true);
                }
            }
        }

        [DataMember]
        [Persistent]
        public IList<string> WriteAddresses 
        {
            get { return this.writeAddresses; }
            internal set
            {
                if (!object.ReferenceEquals(this.writeAddresses, value))
                {
                    var temp = this.writeAddresses;
                    this.writeAddresses = value;
                    OnModified("WriteAddresses", value, temp, true);
                }
            }
        }

        [Persistent]
        public IList<string> ReadSizes 
        {
            get { return this.readSizes; }
            internal set
            {
                if (!object.ReferenceEquals(this.readSizes, value))
                {
                    var temp = this.readSizes;
                    this.readSizes = value;
                    OnModified("ReadSizes", value, temp, false);
                }
            }
        }

        [Persistent]
        public IList<string> WriteSizes 
        {
            get { return this.writeSizes; }
            internal set
            {
                if (!object.ReferenceEquals(this.writeSizes, value))
                {
                    var temp = this.writeSizes;
                    this.writeSizes = value;
                    OnModified("WriteSizes", value, temp, false);
                }
            }
        }

        [Persistent]
        [DataMember]
        public int TotalReadSize 
        {
            get { return this.totalReadSize; }
            set
            {
                // Totals are plain stored numbers; setting one does not look at ReadSizes, so
                // whoever changes the size lists must set the matching total as well.
                if (this.totalReadSize != value)
                {
                    var temp = this.totalReadSize;
                    this.totalReadSize = value;
                    OnModified("TotalReadSize", value, temp, true);
                }
            }
        }
        [Persistent]
        [DataMember]
        public int TotalWriteSize 
        {
            get { return this.totalWriteSize; }
            set
            {
                if (this.totalWriteSize != value)
                {
                    var temp = this.totalWriteSize;
                    this.totalWriteSize = value;
                    OnModified("TotalWriteSize", value, temp, true);
                }
            }
        }

        [DataMember]
        [Persistent]
        public int DeviceId
        {
            get { return deviceId; }
            set
            {
                if (deviceId != value)
                {
                    var temp = deviceId;
                    deviceId = value;
                    OnModified("DeviceId", value, temp, true);
                }
            }
        }

        [Persistent]
        [DataMember]
        public bool EnableDHCP 
        {
            get { return enableDHCP; }
            set
            {
                if (enableDHCP != value)
                {
                    var temp = enableDHCP;
                    enableDHCP = value;
                    OnModified("EnableDHCP", value, temp, true);
                }
            }
        }

        [Persistent]
        [DataMember]
        public bool IdentifyByDeviceName 
        {
            get {return identifyByDeviceName; }
            set
            {
                if (identifyByDeviceName != value)
                {
                    var temp = identifyByDeviceName;
                    identifyByDeviceName = value;
                    OnModified("IdentifyByDeviceName", value, temp, true);
                }
            }
        }

        [Persistent]
        [DataMember]
        public string DtmDeviceName {get
            {
                return dtmDeviceName;
            }
            set
            {
                if (dtmDeviceName != value)
                {
                    var temp = dtmDeviceName;
                    dtmDeviceName = value;
                    OnModified("DtmDeviceName", value, temp, true);
                }
            }
        }

        [DataMember]
        [Persistent]
        public string MacAddress 
        {
            get { return macAddress; }
            set
            {
                if (macAddress != value)
                {
                    var temp = macAddress;
                    macAddress = value;
                    OnModified("MacAddress", value, temp, true);
                }
            }
        }
        [Persistent]
        [DataMember]
        public string DeviceAddress
        {
            get
            {
                return deviceAddress;
            }
            set
            {
                if (deviceAddress != value)
                {
                    var temp = deviceAddress;
                    deviceAddress = value;
                    OnModified("DeviceAddress", value, temp, true);
                }
            }
        }

        [Persistent]
        [DataMember]
        public int Order 
        {
            get { return order; }
            set
            {
                if (order != value)
                {
                    var temp = order;
                    order = value;
                    OnModified("Order", value, temp, true);
                }
            }
        }

        /// <summary>
        /// Computed on each get and neither stored nor externalized. For example, TotalReadSize 10
        /// and TotalWriteSize 4 give 14; in an unchecked context a sum beyond int range wraps
        /// around.
        /// </summary>
        public int TotalSize
        {
            get { return TotalReadSize + TotalWriteSize; }
        }
        #endregion

        #region Reading

        /// <summary>
        /// Runs base.Read first, then assigns each value through its property setter, so every
        /// value that differs from the current one raises OnModified. Each value is looked up under
        /// the key NameOf builds from the property expression, the same keys Write uses.
        /// </summary>
        public override void Read(JaldeMex.ProcessExpert.Data.Externalization.IReader reader)
        {
            base.Read(reader);

            ReadDescription = reader.Read<string>(NameOf(() => ReadDescription));
            WriteDescription = reader.Read<string>(NameOf(() => WriteDescription));
            ServiceType = reader.Read<string>(NameOf(() => ServiceType));
            // The collection returned by the reader replaces the current list through the
            // reference-compared setter.
            ReadAddresses = reader.ReadCollection<string>(NameOf(() => ReadAddresses));
            WriteAddresses = reader.ReadCollection<string>(NameOf(() => WriteAddresses));
            ReadSizes = reader.ReadCollection<string>(NameOf(() => ReadSizes));
            WriteSizes = reader.ReadCollection<string>(NameOf(() => WriteSizes));
            // Totals are restored as stored, not recomputed from the size lists.
            TotalReadSize = reader.Read<int>(NameOf(() => TotalReadSize));
            TotalWriteSize = reader.Read<int>(NameOf(() => TotalWriteSize));
            DeviceId = reader.Read<int>(NameOf(() => DeviceId));
            DeviceAddress = reader.Read<string>(NameOf(() => DeviceAddress));
            Order = reader.Read<int>(NameOf(() => Order));
            EnableDHCP = reader.Read<bool>(NameOf(() => EnableDHCP));
            IdentifyByDeviceName = reader.Read<bool>(NameOf(() => IdentifyByDeviceName));
            DtmDeviceName = reader.Read<string>(NameOf(() => DtmDeviceName));
            MacAddress = reader.Read<string>(NameOf(() => MacAddress));
        }

        #endregion

        #region Writing

        /// <summary>
        /// Writes the base entity's data first, then the same sixteen values under the same keys
        /// Read uses; Owner and TotalSize are not among them. A value added here must also be read
        /// back in Read, and the derived class appends its own entry after these.
        /// </summary>
        public override void Write(JaldeMex.ProcessExpert.Data.Externalization.IWriter writer)
        {
            base.Write(writer);

            writer.Write(NameOf(() => ReadDescription), ReadDescription);
            writer.Write(NameOf(() => WriteDescription), WriteDescription);
            writer.Write(NameOf(() => ServiceType), ServiceType);
            writer.Write(NameOf(() => ReadAddresses), ReadAddresses);
            writer.Write(NameOf(() => WriteAddresses), WriteAddresses);
            writer.Write(NameOf(() => ReadSizes), ReadSizes);
            writer.Write(NameOf(() => WriteSizes), WriteSizes);
            writer.Write(NameOf(() => TotalReadSize), TotalReadSize);
            writer.Write(NameOf(() => TotalWriteSize), TotalWriteSize);
            writer.Write(NameOf(() => DeviceId), DeviceId);
            writer.Write(NameOf(() => DeviceAddress), DeviceAddress);
            writer.Write(NameOf(() => Order), Order);
            writer.Write(NameOf(() => EnableDHCP), EnableDHCP);
            writer.Write(NameOf(() => IdentifyByDeviceName), IdentifyByDeviceName);
            writer.Write(NameOf(() => DtmDeviceName), DtmDeviceName);
            writer.Write(NameOf(() => MacAddress), MacAddress);

        }
        #endregion
    }


}
