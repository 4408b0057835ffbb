/*
 * Carries runtime engine details for a primary engine and a standby engine. For each it holds a
 * status, a role as text and a combined role-and-state value. It also holds a target signature,
 * the IP address used to connect and whether a hot standby exists. All properties are plain public
 * get/set members with no notifications, so callers fill them in any order and nothing checks that
 * the pairs agree.
 */
namespace JaldeMex.ProcessExpert.Topology.Transient
{
    using JaldeMex.ProcessExpert.LocalizationService;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.KernelService;

	#region Enums

	#endregion

	#region Interfaces

	#endregion

	#region EngineInformation
	/// <summary>
	/// Holds detailed runtime information about an engine
	/// </summary>
	[DataContract(Name = "EngineInformation", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
	public class EngineInformation
	{
		#region Instance Variables

		private EngineStatus _primaryenginestatus;
		private EngineStatus _standbyenginestatus;
		private string _primaryenginerole;
		/// <summary>
		/// The role is held twice per engine, as free text and as EngineRoleAndState, and the two
		/// are set independently.
		/// </summary>
		private EngineRoleAndState _primaryengineroleandstate;
		private EngineRoleAndState _standbyengineroleandstate;
		private string _standbyenginerole;
		private string _targetsignature;
		/// <summary>
		/// Stored as text, with no address format enforced.
		/// </summary>
		private string _connectionipaddress;
		/// <summary>
		/// Nullable, so a serialized null stays distinct from false.
		/// </summary>
		private bool? _hotstandbyexist;
		#endregion

		#region Properties
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "PrimaryEngineStatus")]
		public EngineStatus PrimaryEngineStatus 
		{ 
			get { return _primaryenginestatus; }
			set { _primaryenginestatus = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "StandbyEngineStatus")]
		public EngineStatus StandbyEngineStatus 
		{ 
			get { return _standbyenginestatus; }
			set { _standbyenginestatus = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "PrimaryEngineRole")]
		public string PrimaryEngineRole 
		{ 
			get { return _primaryenginerole; }
			set { _primaryenginerole = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "PrimaryEngineRoleAndState")]
		public EngineRoleAndState PrimaryEngineRoleAndState 
		{ 
			get { return _primaryengineroleandstate; }
			set { _primaryengineroleandstate = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "StandbyEngineRoleAndState")]
		public EngineRoleAndState StandbyEngineRoleAndState 
		{ 
			get { return _standbyengineroleandstate; }
			set { _standbyengineroleandstate = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "StandbyEngineRole")]
		public string StandbyEngineRole 
		{ 
			get { return _standbyenginerole; }
			set { _standbyenginerole = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "TargetSignature")]
		public string TargetSignature 
		{ 
			get { return _targetsignature; }
			set { _targetsignature = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "ConnectionIpAddress")]
		public string ConnectionIpAddress 
		{ 
			get { return _connectionipaddress; }
			set { _connectionipaddress = value; }
		}
		[DataMember(EmitDefaultValue = true, IsRequired = false,  Name = "HotStandbyExist")]
		public bool? HotStandbyExist 
		{ 
			get { return _hotstandbyexist; }
			set { _hotstandbyexist = value; }
		}
		#endregion
	}
	#endregion


}
