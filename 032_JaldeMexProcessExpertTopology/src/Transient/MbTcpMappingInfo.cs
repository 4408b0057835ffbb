/*
 * Carries the settings of one communication mapping through data-contract serialization as a
 * CommunicationMappingInfo subtype. The settings are a client IO scanner key, read and write
 * descriptions and sizes, scan rate, timeout, hold-last-value, a server IO scanner block, a
 * mapping action, a server communication service name, an order, a start position, a size and a
 * read-only flag. PeerToPeerMappingInfo derives from it and adds nothing.
 */
using System;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
    [DataContract(Name = "MbTcpMappingInfo", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
    public class MbTcpMappingInfo : CommunicationMappingInfo
    {
        /// <summary>
        /// A 64-bit key whose default is 0 when it is never set.
        /// </summary>
        private long _clientioscannerkey;
        private string _readdescription;
        private string _writedescription;
        /// <summary>
        /// ReadSize and WriteSize are integers, while Size further down is a string, so the two
        /// kinds of size are kept separately and are not converted into each other here.
        /// </summary>
        private int _readsize;
        private int _writesize;
        private bool _holdlastvalue;
        /// <summary>
        /// ScanRate and TimeOut are bare integers with no unit and no range check in this type. A
        /// zero or negative value is stored as given.
        /// </summary>
        private int _scanrate;
        private int _timeout;
        private ServerIoScannerBlock _serverioscanneritem;
        /// <summary>
        /// Holds the value of the MappingAction enum. When it is never assigned it stays the enum's
        /// default value.
        /// </summary>
        private MappingAction _action;
        private string _servercommunicationservice;
        /// <summary>
        /// A plain integer that defaults to 0. Any ordering or uniqueness among mappings is up to
        /// the code that reads it.
        /// </summary>
        private int _order;
        /// <summary>
        /// StartPosition and Size are strings, so whoever uses them has to parse them into numbers.
        /// </summary>
        private string _startposition;
        private string _size;
        /// <summary>
        /// Defaults to false. Nothing here ties it to WriteSize or WriteDescription.
        /// </summary>
        private bool _onlyread;

        [DataMember(Name = "ClientIoScannerKey")]
        public long ClientIoScannerKey
        {
            get { return this._clientioscannerkey; }
            set { this._clientioscannerkey = value; }
        }
        [DataMember(Name = "ReadDescription")]
        public string ReadDescription
        {
            get { return this._readdescription; }
            set { this._readdescription = value; }
        }
        [DataMember(Name = "WriteDescription")]
        public string WriteDescription
        {
            get { return this._writedescription; }
            set { this._writedescription = value; }
        }
        [DataMember(Name = "ReadSize")]
        public int ReadSize
        {
            get { return this._readsize; }
            set { this._readsize = value; }
        }
        [DataMember(Name = "WriteSize")]
        public int WriteSize
        {
            get { return this._writesize; }
            set { this._writesize = value; }
        }
        [DataMember(Name = "HoldLastValue")]
        public bool HoldLastValue
        {
            get { return this._holdlastvalue; }
            set { this._holdlastvalue = value; }
        }
        [DataMember(Name = "ScanRate")]
        public int ScanRate
        {
            get { return this._scanrate; }
            set { this._scanrate = value; }
        }
        [DataMember(Name = "TimeOut")]
        public int TimeOut
        {
            get { return this._timeout; }
            set { this._timeout = value; }
        }
        [DataMember(Name = "ServerIoScannerItem")]
        public ServerIoScannerBlock ServerIoScannerItem
        {
            get { return this._serverioscanneritem; }
            set { this._serverioscanneritem = value; }
        }
        [DataMember(Name = "Action")]
        public MappingAction Action
        {
            get { return this._action; }
            set { this._action = value; }
        }
        [DataMember(Name = "ServerCommunicationService")]
        public string ServerCommunicationService
        {
            get { return this._servercommunicationservice; }
            set { this._servercommunicationservice = value; }
        }
        [DataMember(Name = "Order")]
        public int Order
        {
            get { return this._order; }
            set { this._order = value; }
        }
        [DataMember(Name = "StartPosition")]
        public string StartPosition
        {
            get { return this._startposition; }
            set { this._startposition = value; }
        }
        [DataMember(Name = "Size")]
        public string Size
        {
            get { return this._size; }
            set { this._size = value; }
        }
        [DataMember(Name = "OnlyRead")]
        public bool OnlyRead
        {
            get { return this._onlyread; }
            set { this._onlyread = value; }
        }

    }
}
