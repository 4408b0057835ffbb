/*
 * Defines a data contract of four independent flags about one template: in use, last version, last
 * approved version and last usable version.
 */
namespace JaldeMex.ProcessExpert.Templatization.Transient
{
	using System.Runtime.Serialization;

	[DataContract(Name="TemplateInformation", Namespace="JaldeMex.ProcessExpert.Templatization.Transient")]
	public class TemplateInformation
	{
		/// <summary>
		/// Each flag is set on its own; nothing here stops combinations such as last approved
		/// without last version.
		/// </summary>
		private bool _inuse;

		private bool _islastversion;

		private bool _islastapprovedversion;

		private bool _islastusableversion;

		[DataMember(Name="InUse")]
		public bool InUse
		{
			get { return _inuse; }
			set { _inuse = value; }
		}

		[DataMember(Name="IsLastVersion")]
		public bool IsLastVersion
		{
			get { return _islastversion; }
			set { _islastversion = value; }
		}

		[DataMember(Name="IsLastApprovedVersion")]
		public bool IsLastApprovedVersion
		{
			get { return _islastapprovedversion; }
			set { _islastapprovedversion = value; }
		}

		[DataMember(Name="IsLastUsableVersion")]
		public bool IsLastUsableVersion
		{
			get { return _islastusableversion; }
			set { _islastusableversion = value; }
		}
	}
}
