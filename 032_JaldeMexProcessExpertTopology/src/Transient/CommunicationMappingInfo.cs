/*
 * Abstract, serializable transient record describing a communication mapping between a client side
 * and a server side. For each side it holds a logical configuration, a contract interface and a
 * long executable key, plus an IsPeerToPeer flag. Every property is a plain get/set with no checks
 * or change events, so callers may fill it in any order. Unset members stay null, false or 0.
 */
namespace JaldeMex.ProcessExpert.Topology.Transient {
	[System.Runtime.Serialization.DataContract(Name = "CommunicationMappingInfo", Namespace = "JaldeMex.ProcessExpert.Topology.Transient")]
	public  abstract   partial class CommunicationMappingInfo {
		private JaldeMex.ProcessExpert.Topology.ClientLogicalConfiguration _clientconfig;
		private JaldeMex.ProcessExpert.Topology.ServerLogicalConfiguration _serverconfig;
		/// <summary>
		/// Client and Server are typed by interface, so any implementing object is accepted and
		/// stored as given.
		/// </summary>
		private JaldeMex.ProcessExpert.ExecutableBaseContract.ICommunicationMappingClient _client;
		private JaldeMex.ProcessExpert.ExecutableBaseContract.ICommunicationMappingServer _server;
		private bool _ispeertopeer;
		/// <summary>
		/// Executable keys are longs that read 0 until set, so this class cannot tell a key of 0
		/// from one never assigned.
		/// </summary>
		private long _clientexecutablekey;
		private long _serverexecutablekey;
		
		[System.Runtime.Serialization.DataMember(Name = "ClientConfig")]
		public JaldeMex.ProcessExpert.Topology.ClientLogicalConfiguration ClientConfig {
			get {
				return this._clientconfig;
			}
			set {
				this._clientconfig = value;
			}
		}
		
		[System.Runtime.Serialization.DataMember(Name = "ServerConfig")]
		public JaldeMex.ProcessExpert.Topology.ServerLogicalConfiguration ServerConfig {
			get {
				return this._serverconfig;
			}
			set {
				this._serverconfig = value;
			}
		}
		
		[System.Runtime.Serialization.DataMember(Name = "Client")]
		public JaldeMex.ProcessExpert.ExecutableBaseContract.ICommunicationMappingClient Client {
			get {
				return this._client;
			}
			set {
				this._client = value;
			}
		}
		
		[System.Runtime.Serialization.DataMember(Name = "Server")]
		public JaldeMex.ProcessExpert.ExecutableBaseContract.ICommunicationMappingServer Server {
			get {
				return this._server;
			}
			set {
				this._server = value;
			}
		}
		
		[System.Runtime.Serialization.DataMember(Name = "IsPeerToPeer")]
		public bool IsPeerToPeer {
			get {
				return this._ispeertopeer;
			}
			set {
				this._ispeertopeer = value;
			}
		}
		
		[System.Runtime.Serialization.DataMember(Name = "ClientExecutableKey")]
		public long ClientExecutableKey {
			get {
				return this._clientexecutablekey;
			}
			set {
				this._clientexecutablekey = value;
			}
		}
		
		[System.Runtime.Serialization.DataMember(Name = "ServerExecutableKey")]
		public long ServerExecutableKey {
			get {
				return this._serverexecutablekey;
			}
			set {
				this._serverexecutablekey = value;
			}
		}
	}
}
