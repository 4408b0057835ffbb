/*
 * Extends a server logical configuration with a collection of IoScannerBlock references. Flush and
 * reload run the base logic first and then handle this collection. Delete clears the collection
 * first and then runs the base logic. There are no one-to-one links of its own, so relationship
 * updates go entirely to the base class.
 */
namespace JaldeMex.ProcessExpert.Topology
{
    using JaldeMex.ProcessExpert.LocalizationService;
    using System.ComponentModel;
    using JaldeMex.ProcessExpert.IsaXml;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.CachingBase;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.ObjectContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Utility;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region MbTcpServerLogicalConfiguration
	[DataContract(IsReference = false, Name = "MbTcpServerLogicalConfiguration", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class MbTcpServerLogicalConfiguration : ServerLogicalConfiguration, ITopologyEntity, ICachable, IIdentifiable
	{

		#region Instance Variables

		#endregion

		#region Properties
		private References<IoScannerBlock> _ioscanneritems;
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "IoScannerItems")]
		public References<IoScannerBlock> IoScannerItems
		{
			get { return _ioscanneritems; }
			internal set 
			{
				// Reassigning the same collection instance is ignored, with no "IoScannerItems"
				// event.
				if (_ioscanneritems != value)
				{
					_ioscanneritems = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IoScannerItems"));

				}
			}
		}
		#endregion

		#region Event Handlers
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
			// Flushed after the base with no null check, so IoScannerItems must be assigned.
			IoScannerItems.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);

			MbTcpServerLogicalConfiguration template = newValue as MbTcpServerLogicalConfiguration;
			if (template != null)
			{
				// Reads the template through its property rather than its field, which yields the
				// same collection. Changes land in the existing collection, and the setter is not
				// used.
				IoScannerItems.ApplyChanges(template.IoScannerItems);
			}
		}

		public override void OnDelete()
		{
			// The scanner block references are dropped before the base deletion runs.
			IoScannerItems.ClearReferences();
			base.OnDelete();
		  }

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
		#endregion

		#region Methods

		#endregion

	}
	#endregion


}
