/*
 * Extends ServerResource with a support flag and a unit identifier, both serialized and changed
 * only through internal setters that notify on a real change. Reload runs the base reload and then
 * copies both values from an incoming IoDeviceServer. The type has no links of its own, so
 * relationship updates go straight to the base.
 */
using JaldeMex.ProcessExpert.Data;
using System.ComponentModel;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Patterns.Instantiation;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.CachingBase;

namespace JaldeMex.ProcessExpert.Topology
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology", Name = "IoDeviceServer")]
    public class IoDeviceServer : ServerResource, ITopologyEntity
    {
        private bool _isnuamodulesupport;
		[DataMember(Name = "IsNuaModuleSupport")]
		public bool IsNuaModuleSupport 
		{
            get { return _isnuamodulesupport; }
            internal set 
            {
                if(_isnuamodulesupport != value)
                {
                    _isnuamodulesupport = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IsNuaModuleSupport"));
                }
            }
		}
 
        /// <summary>
        /// The unit identifier is text, copied as given with no parsing; a null replaces a present
        /// value and notifies.
        /// </summary>
        private string _unitid;
		[DataMember(Name = "UnitId")]
		public string UnitId 
		{
            get { return _unitid; }
            internal set 
            {
                if(_unitid != value)
                {
                    _unitid = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("UnitId"));
                }
            }
		}
 
        public override void FlushEventsQueue()
		{
            base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
            base.Reload(newValue);
			var newObject = newValue as IoDeviceServer;
			if(newObject != null)
            {
				// The flag is copied before UnitId, so when both change, listeners receive the
				// notifications in that order.
				IsNuaModuleSupport = newObject.IsNuaModuleSupport;
				UnitId = newObject.UnitId;
			}
		}

		public override void OnDelete()
		{
            base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
		}
}
