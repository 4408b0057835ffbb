/*
 * Extends Result with three string lists for error, warning and information messages and two
 * flags, isWarning and isError. Every member is a plain field-backed accessor serialized by name,
 * so lists stay null until assigned.
 */
namespace JaldeMex.ProcessExpert.Templatization.Transient
{
	using System.Collections.Generic;
	using System.Runtime.Serialization;

    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

    [DataContract( Name = "UpdateFolderTemplatesResult", Namespace = "JaldeMex.ProcessExpert.Templatization.Transient" )]
    public class UpdateFolderTemplatesResult : Result
	{
		private List<string> _errormessages;

		private List<string> _warningmessages;

		private List<string> _informationmessage;

		/// <summary>
		/// The flags are not derived from the message lists; they are set separately, so whoever
		/// fills this result must keep a flag and its list consistent.
		/// </summary>
		private bool _iswarning;

		private bool _iserror;

		[DataMember(Name="ErrorMessages")]
		public List<string> ErrorMessages
		{
			get { return _errormessages; }
			set { _errormessages = value; }
		}

		[DataMember(Name="WarningMessages")]
		public List<string> WarningMessages
		{
			get { return _warningmessages; }
			set { _warningmessages = value; }
		}

		[DataMember(Name="InformationMessage")]
		public List<string> InformationMessage
		{
			get { return _informationmessage; }
			set { _informationmessage = value; }
		}

		/// <summary>
		/// Member names isWarning and isError start lowercase; peers must use that exact casing.
		/// </summary>
		[DataMember(Name="isWarning")]
		public bool isWarning
		{
			get { return _iswarning; }
			set { _iswarning = value; }
		}

		[DataMember(Name="isError")]
		public bool isError
		{
			get { return _iserror; }
			set { _iserror = value; }
		}
	}
}
