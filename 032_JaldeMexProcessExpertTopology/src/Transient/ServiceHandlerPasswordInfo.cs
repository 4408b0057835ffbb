/*
 * Carries password state for one service handler. It holds the handler's identifier, the old
 * password, and flags for whether the password is temporary and whether it is valid. It is a plain
 * serializable record with public setters and no logic of its own.
 */
namespace JaldeMex.ProcessExpert.Topology.Transient
{
    using JaldeMex.ProcessExpert.LocalizationService;
    using System.Runtime.Serialization;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region ServiceHandlerPasswordInfo
	[DataContract(Name = "ServiceHandlerPasswordInfo", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
	public class ServiceHandlerPasswordInfo
	{
		#region Instance Variables

		private string _servicehandleridentifier;
		private string _oldpassword;
		private bool _istemporarypassword;
		private bool _isvalidpassword;
		#endregion

		#region Properties
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "ServiceHandlerIdentifier")]
		public string ServiceHandlerIdentifier 
		{ 
			get { return _servicehandleridentifier; }
			set { _servicehandleridentifier = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "OldPassword")]
		public string OldPassword 
		{ 
			get { return _oldpassword; }
			set { _oldpassword = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "IsTemporaryPassword")]
		public bool IsTemporaryPassword 
		{ 
			get { return _istemporarypassword; }
			set { _istemporarypassword = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "IsValidPassword")]
		public bool IsValidPassword 
		{ 
			get { return _isvalidpassword; }
			set { _isvalidpassword = value; }
		}
		#endregion
	}
	#endregion


}
