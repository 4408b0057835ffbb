namespace JaldeMex.ProcessExpert.Templatization.Queries
{
	using System;
	using System.Runtime.Serialization;

	/// <summary>
	/// This result returns the identifier and version proposed after validation, and either may be
	/// null when nothing new is proposed.
	/// </summary>
	[DataContract( Name = "TemplateValidateResult", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries" )]
	public class TemplateValidateResult
	{
		/// <summary>
		/// The new identifier
		/// </summary>
		private string _newidentifier;

		/// <summary>
		/// The new version
		/// </summary>
		private System.Version _newversion;

		/// <summary>
		/// Gets or sets the new identifier.
		/// </summary>
		/// <value>The new identifier.</value>
		[DataMember( Name = "NewIdentifier" )]
		public string NewIdentifier
		{
			get { return _newidentifier; }
			set { _newidentifier = value; }
		}

		/// <summary>
		/// Gets or sets the new version.
		/// </summary>
		/// <value>The new version.</value>
		[DataMember( Name = "NewVersion" )]
		public System.Version NewVersion
		{
			get { return _newversion; }
			set { _newversion = value; }
		}
	}
}
