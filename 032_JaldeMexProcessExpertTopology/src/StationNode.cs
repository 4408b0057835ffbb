/*
 * Represents an engine station node on top of an Ethernet base entity. It adds a computer name,
 * controller sync setting, OPC support flag, usage count and TCP listening port. Each of these is
 * a serialized property with an internal setter. Reload copies all five from a template
 * StationNode through those setters, so changed values raise notifications wherever the setter
 * does so. There are no one-to-one links of its own, and flush and delete only call the base
 * class. The type is serialized with IsReference set.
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
    using JaldeMex.ProcessExpert.KernelService;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region StationNode
	[DataContract(IsReference = true, Name = "StationNode", Namespace = "JaldeMex.ProcessExpert.Topology")]
	public class StationNode : EthernetBaseEntity, IIdentifiable, IEngine, ITopologyEntity, ICachable
	{

		#region Instance Variables
		private string _computername;
		/// <summary>
		/// ControllerSync is compared with != in its setter, so for a reference type a different
		/// but equal instance still counts as a change.
		/// </summary>
		private ControllerSync _controllersync;
		private bool _isopcprotocolsupported;
		private int _usagecount;
		private long _tcplisteningport;
		#endregion

		#region Properties
		[DataMember(EmitDefaultValue = true, IsRequired = false, Name = "ComputerName")]
		public string ComputerName
		{ 
			get { return _computername; }
			internal set 
			{
				if (_computername != value)
				{
					_computername = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ComputerName"));
				}
			}
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false, Name = "ControllerSync")]
		public virtual ControllerSync ControllerSync
		{
			get { return _controllersync; }
			internal set 
			{
				if (_controllersync != value)
				{
					_controllersync = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ControllerSync"));
				}
			}
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false, Name = "IsOpcProtocolSupported")]
		public virtual bool IsOpcProtocolSupported
		{ 
			get { return _isopcprotocolsupported; }
			// Unlike the other setters, this one assigns without comparing and raises no change
			// notification, so a change made through Reload is not announced.
			internal set 
			{
				_isopcprotocolsupported = value;
			}
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false, Name = "UsageCount")]
		public int UsageCount
		{ 
			get { return _usagecount; }
			internal set 
			{
				// For example, setting 3 while the count is 3 raises nothing, while setting 4
				// raises "UsageCount".
				if (_usagecount != value)
				{
					_usagecount = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("UsageCount"));
				}
			}
		}
		/// <summary>
		/// The port is stored as a long, and the setter enforces no range.
		/// </summary>
		[DataMember(EmitDefaultValue = true, IsRequired = false, Name = "TcpListeningPort")]
		public long TcpListeningPort
		{ 
			get { return _tcplisteningport; }
			internal set 
			{
				if (_tcplisteningport != value)
				{
					_tcplisteningport = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("TcpListeningPort"));
				}
			}
		}
		#endregion

		#region Event Handlers
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);

			StationNode template = newValue as StationNode;
			if (template != null)
			{
				// The order of these copies only affects the order of notifications, since each
				// property is set on its own. A template with the same values raises none, except
				// that IsOpcProtocolSupported never raises one.
				ComputerName = template.ComputerName;
				ControllerSync = template.ControllerSync;
				IsOpcProtocolSupported = template.IsOpcProtocolSupported;
				UsageCount = template.UsageCount;
				TcpListeningPort = template.TcpListeningPort;
			}
		}

		public override void OnDelete()
		{
			base.OnDelete();
		  }

		/// <summary>
		/// No relationships are defined here, so every name is passed to the base class.
		/// </summary>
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
