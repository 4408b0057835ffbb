using System.ComponentModel;
using System.Runtime.Serialization;

// NOTE - WARNING! Do not remove the following using statements:
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// Backing contract class for IoScannerBlock object
    /// </summary>
    [DataContract(Name="IoScannerBlock", Namespace="JaldeMex.ProcessExpert.Topology")]
    public abstract class IoScannerBlock : BaseEntity , ITopologyEntity , ICachable , IIdentifiable      
    {
        /// <summary>
        /// Backing field for Property ReadDescription.
        /// </summary>
        string _readdescription;
        [DataMember(Name="ReadDescription")]
        public string ReadDescription { 
            get { return _readdescription; }
            internal set 
            {
                if (_readdescription != value)
                {
                    _readdescription= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ReadDescription"));
                }
            }
        }
        
        /// <summary>
        /// Backing field for Property WriteDescription.
        /// </summary>
        string _writedescription;
        [DataMember(Name="WriteDescription")]
        public string WriteDescription { 
            get { return _writedescription; }
            internal set 
            {
                if (_writedescription != value)
                {
                    _writedescription= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("WriteDescription"));
                }
            }
        }

        /// <summary>
        /// Back-reference contract field for relationship Owner.
        /// </summary>
        [DataMember(Name="Owner")]
        Reference<LogicalConfigurationElement> _owner;
        public LogicalConfigurationElement Owner
        { 
            get
            {
                return _owner != null ? _owner.Value : null;
            }
        }
        
        /// <summary>
        /// Backing field for Property ServiceType.
        /// </summary>
        string _servicetype;
        [DataMember(Name="ServiceType")]
        public string ServiceType { 
            get { return _servicetype; }
            internal set 
            {
                if (_servicetype != value)
                {
                    _servicetype= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ServiceType"));
                }
            }
        }
        
        /// <summary>
        /// Backing field for Property ReadAddresses.
        /// </summary>
        List<string> _readaddresses;
        /// <summary>
        /// The setter raises a notification only when a different list instance is assigned; adding
        /// or removing items in the list raises nothing.
        /// </summary>
        [DataMember(Name="ReadAddresses")]
        public List<string> ReadAddresses { 
            get { return _readaddresses; }
            internal set 
            {
                if (_readaddresses != value)
                {
                    _readaddresses= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ReadAddresses"));
                }
            }
        }
        
        /// <summary>
        /// Backing field for Property WriteAddresses.
        /// </summary>
        List<string> _writeaddresses;
        [DataMember(Name="WriteAddresses")]
        public List<string> WriteAddresses { 
            get { return _writeaddresses; }
            internal set 
            {
                if (_writeaddresses != value)
                {
                    _writeaddresses= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("WriteAddresses"));
                }
            }
        }
        
        /// <summary>
        /// Backing field for Property TotalReadSize.
        /// </summary>
        int _totalreadsize;
        /// <summary>
        /// TotalReadSize is stored exactly as set and is never derived from ReadAddresses in this
        /// class, so the two can disagree.
        /// </summary>
        [DataMember(Name="TotalReadSize")]
        public int TotalReadSize { 
            get { return _totalreadsize; }
            internal set 
            {
                if (_totalreadsize != value)
                {
                    _totalreadsize= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("TotalReadSize"));
                }
            }
        }
        
        /// <summary>
        /// Backing field for Property TotalWriteSize.
        /// </summary>
        int _totalwritesize;
        [DataMember(Name="TotalWriteSize")]
        public int TotalWriteSize { 
            get { return _totalwritesize; }
            internal set 
            {
                if (_totalwritesize != value)
                {
                    _totalwritesize= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("TotalWriteSize"));
                }
            }
        }
        
        /// <summary>
        /// Backing field for Property DeviceId.
        /// </summary>
        int _deviceid;
        [DataMember(Name="DeviceId")]
        public int DeviceId { 
            get { return _deviceid; }
            internal set 
            {
                if (_deviceid != value)
                {
                    _deviceid= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DeviceId"));
                }
            }
        }
        
        /// <summary>
        /// Backing field for Property EnableDHCP.
        /// </summary>
        bool _enabledhcp;
        [DataMember(Name="EnableDHCP")]
        public bool EnableDHCP { 
            get { return _enabledhcp; }
            internal set 
            {
                if (_enabledhcp != value)
                {
                    _enabledhcp= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("EnableDHCP"));
                }
            }
        }
        
        /// <summary>
        /// Backing field for Property IdentifyByDeviceName.
        /// </summary>
        bool _identifybydevicename;
        [DataMember(Name="IdentifyByDeviceName")]
        public bool IdentifyByDeviceName { 
            get { return _identifybydevicename; }
            internal set 
            {
                if (_identifybydevicename != value)
                {
                    _identifybydevicename= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IdentifyByDeviceName"));
                }
            }
        }
        
        /// <summary>
        /// Backing field for Property DtmDeviceName.
        /// </summary>
        string _dtmdevicename;
        [DataMember(Name="DtmDeviceName")]
        public string DtmDeviceName { 
            get { return _dtmdevicename; }
            internal set 
            {
                if (_dtmdevicename != value)
                {
                    _dtmdevicename= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DtmDeviceName"));
                }
            }
        }
        
        /// <summary>
        /// Backing field for Property MacAddress.
        /// </summary>
        string _macaddress;
        [DataMember(Name="MacAddress")]
        public string MacAddress { 
            get { return _macaddress; }
            internal set 
            {
                if (_macaddress != value)
                {
                    _macaddress= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("MacAddress"));
                }
            }
        }
        
        /// <summary>
        /// Backing field for Property DeviceAddress.
        /// </summary>
        string _deviceaddress;
        [DataMember(Name="DeviceAddress")]
        public string DeviceAddress { 
            get { return _deviceaddress; }
            internal set 
            {
                if (_deviceaddress != value)
                {
                    _deviceaddress= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("DeviceAddress"));
                }
            }
        }
        
        /// <summary>
        /// Backing field for Property Order.
        /// </summary>
        int _order;
        [DataMember(Name="Order")]
        public int Order { 
            get { return _order; }
            internal set 
            {
                if (_order != value)
                {
                    _order= value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Order"));
                }
            }
        }


        /// <summary>
        /// Flushes all events that are queued in this object.
        /// </summary>
        public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
        }
        
        /// <summary>
        /// Initializes the object with a new value. A new value is obtained from
        /// a cache provider and contains the same identity as this instance.
        /// </summary>
        /// <param name="newValue">
        /// New value for the the object. Must contain exactly the same identity as this instance.
        /// </param>
        public override void Reload(object newValue)
        {
            base.Reload(newValue);
            // If newValue is null or not an IoScannerBlock, only the BaseEntity fields are
            // reloaded.
            IoScannerBlock inst= newValue as IoScannerBlock;
            if(inst != null)
            {
                ReadDescription = inst.ReadDescription;
                WriteDescription = inst.WriteDescription;
                // An incoming _owner that is null leaves the current owner reference untouched.
                if (inst._owner != null)
                    UpdateOneToOneRelationship("Owner", inst._owner.Key);
                ServiceType = inst.ServiceType;
                // The list is refilled in place, keeping the same instance, so no ReadAddresses
                // notification is raised and holders of the list see the new contents. When
                // either list is null, the list is replaced by a copy (or null) instead.
                if (ReadAddresses != null && inst.ReadAddresses != null)
                {
                    ReadAddresses.Clear();
                    // A duplicate address in the source is copied as-is; AddRange neither removes nor
                    // reorders entries.
                    ReadAddresses.AddRange(inst.ReadAddresses);
                }
                else
                {
                    ReadAddresses = inst.ReadAddresses != null ? new List<string>(inst.ReadAddresses) : null;
                }
                if (WriteAddresses != null && inst.WriteAddresses != null)
                {
                    WriteAddresses.Clear();
                    // The same in-place refill as ReadAddresses; clearing first keeps entries left
                    // over from the old value from piling up.
                    WriteAddresses.AddRange(inst.WriteAddresses);
                }
                else
                {
                    WriteAddresses = inst.WriteAddresses != null ? new List<string>(inst.WriteAddresses) : null;
                }
                // Sizes are copied after the address lists, but nothing here checks that they
                // match the list contents.
                TotalReadSize = inst.TotalReadSize;
                TotalWriteSize = inst.TotalWriteSize;
                DeviceId = inst.DeviceId;
                EnableDHCP = inst.EnableDHCP;
                IdentifyByDeviceName = inst.IdentifyByDeviceName;
                DtmDeviceName = inst.DtmDeviceName;
                MacAddress = inst.MacAddress;
                DeviceAddress = inst.DeviceAddress;
                Order = inst.Order;
            }
        }

        /// <summary>
        /// Implements membuild delete functionality. Override to implement
        /// cleanup when object is going to be removed.
        /// </summary>
        public override void OnDelete()
        {
            base.OnDelete();
        }

        /// <summary>
        /// Updates one to one relationship with given ID when relationship
        /// with the given name is updated during the actions with
        /// the given relationship partner.
        /// </summary>
        /// <param name="relationship">
        /// Relationship name.
        /// </param>
        /// <param name="relatedObjectId">
        /// Related object ID.
        /// </param>
        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // Only "Owner" is handled at this level; other names, including names inherited from
            // BaseEntity, go to the base class.
            if (string.Compare(relationship, "Owner", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Update reports whether the key changed, so reapplying the same owner stays
                // silent.
                if (_owner.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
                return;
            }
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
    }
}
