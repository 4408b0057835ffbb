/*
 * Holds client-side I/O scanner settings as serialized properties, plus a one-to-one link to a
 * ServerIoScannerBlock stored as a key wrapper. Reload lets IoScannerBlock reload first, then
 * relinks Source and copies all nine values from an incoming ClientIoScannerBlock through the
 * internal setters. The link is changed only by UpdateOneToOneRelationship, which handles the name
 * Source and passes every other name to the base.
 */
using System;
using JaldeMex.ProcessExpert.Data;
using System.ComponentModel;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Patterns.Instantiation;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.CachingBase;

namespace JaldeMex.ProcessExpert.Topology
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology", Name = "ClientIoScannerBlock")]
    public class ClientIoScannerBlock : IoScannerBlock, ITopologyEntity
    {
        /// <summary>
        /// The setter compares with string !=, which is ordinal value equality. Assigning equal
        /// text raises nothing, and a changed value, including null, raises one notification.
        /// </summary>
        private string _localreadaddress;
		[DataMember(Name = "LocalReadAddress")]
		public string LocalReadAddress 
		{
            get { return _localreadaddress; }
            internal set 
            {
                if(_localreadaddress != value)
                {
                    _localreadaddress = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("LocalReadAddress"));
                }
            }
		}
 
        private string _localwriteaddress;
		[DataMember(Name = "LocalWriteAddress")]
		public string LocalWriteAddress 
		{
            get { return _localwriteaddress; }
            internal set 
            {
                if(_localwriteaddress != value)
                {
                    _localwriteaddress = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("LocalWriteAddress"));
                }
            }
		}
 
        /// <summary>
        /// The free size is kept as text; it is copied as given and never parsed or range-checked
        /// here.
        /// </summary>
        private string _freereadsize;
		[DataMember(Name = "FreeReadSize")]
		public string FreeReadSize 
		{
            get { return _freereadsize; }
            internal set 
            {
                if(_freereadsize != value)
                {
                    _freereadsize = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("FreeReadSize"));
                }
            }
		}
 
        private string _freewritesize;
		[DataMember(Name = "FreeWriteSize")]
		public string FreeWriteSize 
		{
            get { return _freewritesize; }
            internal set 
            {
                if(_freewritesize != value)
                {
                    _freewritesize = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("FreeWriteSize"));
                }
            }
		}
 
        private string _disablingaddress;
		[DataMember(Name = "DisablingAddress")]
		public string DisablingAddress 
		{
            get { return _disablingaddress; }
            // Unlike most setters in this type, this one neither compares nor notifies. Listeners
            // are not told when DisablingAddress changes, even during Reload, and the same holds
            // for DiagnosticAddress.
            internal set 
            {
                _disablingaddress = value;
            }
		}
 
        private string _diagnosticaddress;
		[DataMember(Name = "DiagnosticAddress")]
		public string DiagnosticAddress 
		{
            get { return _diagnosticaddress; }
            internal set 
            {
                _diagnosticaddress = value;
            }
		}
 
        private bool _holdlastvalue;
		[DataMember(Name = "HoldLastValue")]
		public bool HoldLastValue 
		{
            get { return _holdlastvalue; }
            internal set 
            {
                if(_holdlastvalue != value)
                {
                    _holdlastvalue = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("HoldLastValue"));
                }
            }
		}
 
        private int _scanrate;
		[DataMember(Name = "ScanRate")]
		public int ScanRate 
		{
            get { return _scanrate; }
            internal set 
            {
                // There is no range check: zero or negative scan rates are stored and notified
                // like any other value.
                if(_scanrate != value)
                {
                    _scanrate = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("ScanRate"));
                }
            }
		}
 
        private int _timeout;
		[DataMember(Name = "Timeout")]
		public int Timeout 
		{
            get { return _timeout; }
            internal set 
            {
                if(_timeout != value)
                {
                    _timeout = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("Timeout"));
                }
            }
		}
 
        /// <summary>
        /// The link is serialized as this key wrapper under the member name Source. The public
        /// getter has no DataMember, so the resolved object is not part of the contract.
        /// </summary>
        [DataMember(Name = "Source")]
        private Reference<ServerIoScannerBlock> _source;
        public ServerIoScannerBlock Source
        {
            // Returns null while no wrapper exists; otherwise it returns whatever the wrapper's
            // Value yields.
            get { return (_source != null)?_source.Value:null; }
        }
        
        public override void FlushEventsQueue()
		{
            base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
            base.Reload(newValue);
			// For null or any other runtime type the cast gives null, and only the base reload
			// takes effect.
			var newObject = newValue as ClientIoScannerBlock;
			if(newObject != null)
            {
                // Source is relinked before the scalar fields, only when the incoming
                // wrapper is present.
                if(newObject._source != null)
                    UpdateOneToOneRelationship("Source", newObject._source.Key);
				// Each value goes through its internal setter, so only changed values notify, and
				// DisablingAddress and DiagnosticAddress never do.
				LocalReadAddress = newObject.LocalReadAddress;
				LocalWriteAddress = newObject.LocalWriteAddress;
				FreeReadSize = newObject.FreeReadSize;
				FreeWriteSize = newObject.FreeWriteSize;
				DisablingAddress = newObject.DisablingAddress;
				DiagnosticAddress = newObject.DiagnosticAddress;
				HoldLastValue = newObject.HoldLastValue;
				ScanRate = newObject.ScanRate;
				Timeout = newObject.Timeout;
			}
		}

		public override void OnDelete()
		{
            base.OnDelete();
		}

		/// <summary>
		/// Handles only the Source link; every other relationship name is handed to
		/// IoScannerBlock's override.
		/// </summary>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
            // The match is ordinal and case-insensitive, so "source" or "SOURCE" also selects this
            // branch.
            if(string.Compare(relationship, "Source", System.StringComparison.OrdinalIgnoreCase) == 0)
            {
                // The wrapper is created on demand so a block that was deserialized or built
                // without one can still be linked.
                if(_source == null)
                    _source = new Reference<ServerIoScannerBlock>(0);
                if(_source.Update(relatedObjectId))
                {
                    // The event uses the name as the caller spelled it: a call with "source"
                    // raises a notification named "source". Nothing is raised when Update returns
                    // false.
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
            }
            else
                base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
		}
}
