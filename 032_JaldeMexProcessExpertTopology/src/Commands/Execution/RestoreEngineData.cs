/*
 * User command that carries BackupEngineData's execution context, IP address and backup
 * information, plus an extra HasBackupData flag. All four go over the wire as data members.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.ExecutableBaseContract;
using JaldeMex.ProcessExpert.Topology.Transient;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands.Execution
{
	[DataContract(Name="RestoreEngineData", Namespace="JaldeMex.ProcessExpert.Topology.Commands.Execution")]
	public class RestoreEngineData : UserCommand
	{
		private bool _hasbackupdata;

		/// <summary>
		/// A bool defaults to false, and the serializer does not run constructors, so a payload
		/// that omits this element reads as having no backup data.
		/// </summary>
		[DataMember(Name = "HasBackupData")]
		public bool HasBackupData 
		{
			get { return _hasbackupdata; }
			set { _hasbackupdata = value; }
		}		
		private ExecutionContext _executioncontext;

		[DataMember(Name = "ExecutionContext")]
		public ExecutionContext ExecutionContext
		{
			get { return _executioncontext; }
			set { _executioncontext = value; }
		}		

		private string _ipaddress;

		[DataMember(Name = "IPAddress")]
		public string IPAddress
		{
			get { return _ipaddress; }
			set { _ipaddress = value; }
		}
		
		/// <summary>
		/// Shares both type and wire name with the matching member of BackupEngineData, so the two
		/// commands serialize this value identically.
		/// </summary>
		private BackupEngineDataInfo _backupdatainfo;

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
