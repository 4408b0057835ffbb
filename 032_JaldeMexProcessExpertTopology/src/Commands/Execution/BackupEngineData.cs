/*
 * User command that carries an execution context, an IP address string and backup data
 * information. RestoreEngineData carries the same three members plus a flag.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands.Execution
{
	[DataContract(Name = "BackupEngineData", Namespace = "JaldeMex.ProcessExpert.Topology.Commands.Execution")]
	public class BackupEngineData : UserCommand
	{
		private ExecutionContext _executioncontext;

		[DataMember(Name = "ExecutionContext")]
		public ExecutionContext ExecutionContext
		{
			get { return _executioncontext; }
			set { _executioncontext = value; }
		}		

		private string _ipaddress;

		/// <summary>
		/// Plain string with no format check in this class, so a null or malformed address passes
		/// through serialization unchanged.
		/// </summary>
		[DataMember(Name = "IPAddress")]
		public string IPAddress
		{
			get { return _ipaddress; }
			set { _ipaddress = value; }
		}
		
		private BackupEngineDataInfo _backupdatainfo;

		/// <summary>
		/// The wire name BackupDataInfo differs from the type name BackupEngineDataInfo; the
		/// contract matches on the attribute's name, not the property or type name.
		/// </summary>
		[DataMember(Name = "BackupDataInfo")]
		public BackupEngineDataInfo BackupDataInfo
		{
			get { return _backupdatainfo; }
			set { _backupdatainfo = value; }
		}

		public override void Initialize()
		{
		}

	}
}
