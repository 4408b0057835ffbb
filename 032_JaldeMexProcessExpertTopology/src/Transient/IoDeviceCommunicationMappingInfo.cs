/*
 * Extends CommunicationMappingInfo with I/O device mapping details. These are a unit id, an
 * optional secondary server, and for each of two targets an address and a ServiceHandler. All are
 * plain public properties with no checks or notifications.
 */
namespace JaldeMex.ProcessExpert.Topology.Transient
{
    using JaldeMex.ProcessExpert.LocalizationService;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.ExecutableBaseContract;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region IoDeviceCommunicationMappingInfo
	[DataContract(Name = "IoDeviceCommunicationMappingInfo", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
	public class IoDeviceCommunicationMappingInfo : CommunicationMappingInfo
	{
		#region Instance Variables

		private string _unitid;
		/// <summary>
		/// Typed as the server interface rather than a concrete class, so any
		/// ICommunicationMappingServer implementation can be stored.
		/// </summary>
		private ICommunicationMappingServer _secondaryserver;
		/// <summary>
		/// Pairs with TargetServiceHandler, while TargetAddressB pairs with
		/// TargetSecondaryServiceHandler.
		/// </summary>
		private string _targetaddress;
		private ServiceHandler _targetservicehandler;
		private string _targetaddressb;
		private ServiceHandler _targetsecondaryservicehandler;
		#endregion

		#region Properties
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "UnitId")]
		public string UnitId 
		{ 
			get { return _unitid; }
			set { _unitid = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "SecondaryServer")]
		public ICommunicationMappingServer SecondaryServer 
		{ 
			get { return _secondaryserver; }
			set { _secondaryserver = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "TargetAddress")]
		public string TargetAddress 
		{ 
			get { return _targetaddress; }
			set { _targetaddress = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "TargetServiceHandler")]
		public ServiceHandler TargetServiceHandler 
		{ 
			get { return _targetservicehandler; }
			set { _targetservicehandler = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "TargetAddressB")]
		public string TargetAddressB 
		{ 
			get { return _targetaddressb; }
			set { _targetaddressb = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "TargetSecondaryServiceHandler")]
		public ServiceHandler TargetSecondaryServiceHandler 
		{ 
			get { return _targetsecondaryservicehandler; }
			set { _targetsecondaryservicehandler = value; }
		}
		#endregion
	}
	#endregion


}
