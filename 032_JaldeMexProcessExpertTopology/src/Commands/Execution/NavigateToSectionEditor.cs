/*
 * Static-target command that names a section by name and type and carries the execution service to
 * use. All three values travel as data members.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.Topology.Commands.Execution
{
	[DataContract(Name="NavigateToSectionEditor",Namespace="JaldeMex.ProcessExpert.Topology.Commands.Execution")]
	public class NavigateToSectionEditor : StaticTargetCommand
	{
		private string _sectionname;

		/// <summary>
		/// The section name and type are separate strings, both null when not sent, and this class
		/// does no validation on either.
		/// </summary>
		[DataMember(Name = "SectionName")]
		public string SectionName
		{
			get { return _sectionname; }
			set { _sectionname = value; }
		}
		
		private string _sectiontype;

		[DataMember(Name = "SectionType")]
		public string SectionType
		{
			get { return _sectiontype; }
			set { _sectiontype = value; }
		}
		
		private IExecutionService _executionservice;

		/// <summary>
		/// Interface-typed member, so its concrete type must be supplied to the serializer as a
		/// known type.
		/// </summary>
		[DataMember(Name = "ExecutionService")]
		public IExecutionService ExecutionService
		{
			get { return _executionservice; }
			set { _executionservice = value; }
		}		

		public override void Initialize()
		{
		}
	}
}
