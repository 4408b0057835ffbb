/*
 * Abstract user command carrying four serialized values for a password change: the old, new and
 * confirmed password strings, plus a temporary-password flag. The setters store values as given,
 * so this class does not compare the new and confirmed strings. Execute and CanExecute throw
 * NotImplementedException until a subclass overrides them.
 */
namespace JaldeMex.ProcessExpert.Topology.Commands {
	[System.Runtime.Serialization.DataContract(Name = "ModifyTopologyPassword", Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
	public  abstract   class ModifyTopologyPassword : JaldeMex.ProcessExpert.FoundationEssentials.Commands.UserCommand {
		/// <summary>
		/// All three password strings are null until assigned.
		/// </summary>
		private string _oldpassword;
		private string _newpassword;
		/// <summary>
		/// False unless set, as the default for bool.
		/// </summary>
		private bool _istemporarypassword;
		private string _confirmedpassword;
		
		[System.Runtime.Serialization.DataMember(Name = "OldPassword")]
		public string OldPassword {
			get {
				return this._oldpassword;
			}
			set {
				this._oldpassword = value;
			}
		}
		
		[System.Runtime.Serialization.DataMember(Name = "NewPassword")]
		public string NewPassword {
			get {
				return this._newpassword;
			}
			set {
				this._newpassword = value;
			}
		}
		
		[System.Runtime.Serialization.DataMember(Name = "IsTemporaryPassword")]
		public bool IsTemporaryPassword {
			get {
				return this._istemporarypassword;
			}
			set {
				this._istemporarypassword = value;
			}
		}
		
		[System.Runtime.Serialization.DataMember(Name = "ConfirmedPassword")]
		public string ConfirmedPassword {
			get {
				return this._confirmedpassword;
			}
			set {
				this._confirmedpassword = value;
			}
		}
		
		public override JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Result Execute() {
			throw new System.NotImplementedException("Not implemented");
		}
		
		public override bool CanExecute() {
			throw new System.NotImplementedException("Not implemented");
		}
		
		public override void Initialize() {
		}
	}
}
