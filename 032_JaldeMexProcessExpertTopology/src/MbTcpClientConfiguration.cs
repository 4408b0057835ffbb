/*
 * Adds a serialized collection of IoScannerBlock references to ClientLogicalConfiguration and
 * keeps it in step with the entity's lifecycle. Flushing events flushes the collection's queue
 * after the base's, and reloading merges incoming items into the existing collection. Deletion
 * clears the references before the base deletion runs.
 */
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
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology", Name = "MbTcpClientConfiguration")]
    public class MbTcpClientConfiguration : ClientLogicalConfiguration, ITopologyEntity
    {
        private References<IoScannerBlock> _ioscanneritems;
		[DataMember(Name = "IoScannerItems")]
		public References<IoScannerBlock> IoScannerItems 
		{
            get { return _ioscanneritems; }
            internal set 
            {
                if(_ioscanneritems != value)
                {
                    _ioscanneritems = value;
                    OnPropertyChanged(new PropertyChangedEventArgs("IoScannerItems"));
                }
            }
		}
 
        public override void FlushEventsQueue()
		{
            base.FlushEventsQueue();
            IoScannerItems.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
            base.Reload(newValue);
			var newObject = newValue as MbTcpClientConfiguration;
			if(newObject != null)
            {
                // Changes are applied into the current collection rather than replacing it, so the
                // IoScannerItems property itself raises no notification here.
                IoScannerItems.ApplyChanges(newObject.IoScannerItems);
			}
		}

		public override void OnDelete()
		{
            // The references are cleared first, so the collection is emptied before the inherited
            // deletion steps run.
            IoScannerItems.ClearReferences();
            base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
		}
}
