/*
 * Carries the network interface name and address of a communication module as a plain serializable
 * record with public setters and no change notification.
 */
namespace JaldeMex.ProcessExpert.Topology.Transient
{
    using JaldeMex.ProcessExpert.LocalizationService;
    using System.Runtime.Serialization;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region CommunicationModuleInfo
	[DataContract(Name = "CommunicationModuleInfo", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
	public class CommunicationModuleInfo
	{
		#region Instance Variables

		private string _networkinterfacename;
		private string _address;
		#endregion

		#region Properties
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "NetworkInterfaceName")]
		public string NetworkInterfaceName 
		{ 
			get { return _networkinterfacename; }
			// No validation is done, so null and empty names are stored as given.
			set { _networkinterfacename = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "Address")]
		public string Address 
		{ 
			get { return _address; }
			// Held as free text, with no address format enforced.
			set { _address = value; }
		}
		#endregion
	}
	#endregion


}
