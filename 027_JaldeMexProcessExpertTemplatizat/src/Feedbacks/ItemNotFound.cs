namespace JaldeMex.ProcessExpert.Templatization.Feedbacks
{
	using System;
	using System.Runtime.Serialization;
	using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

	/// <summary>
	/// This request reports a missing item by identifier, version and type, all as strings; none of
	/// them is checked, so any may be null.
	/// </summary>
	[DataContract( Name = "ItemNotFound", Namespace = "JaldeMex.ProcessExpert.Templatization.Feedbacks" )]
	public class ItemNotFound : FeedbackRequest
	{
		/// <summary>
		/// The identifier
		/// </summary>
		private string _identifier;

		/// <summary>
		/// The version
		/// </summary>
		private string _version;

		/// <summary>
		/// The type
		/// </summary>
		private string _type;

		/// <summary>
		/// Gets or sets the identifier.
		/// </summary>
		/// <value>The identifier.</value>
		[DataMember( Name = "Identifier" )]
		public string Identifier
		{
			get { return _identifier; }
			set { _identifier = value; }
		}

		/// <summary>
		/// Gets or sets the version.
		/// </summary>
		/// <value>The version.</value>
		[DataMember( Name = "Version" )]
		public string Version
		{
			// The version is plain text, so it is passed on exactly as received.
			get { return _version; }
			set { _version = value; }
		}

		/// <summary>
		/// Gets or sets the type.
		/// </summary>
		/// <value>The type.</value>
		[DataMember( Name = "Type" )]
		public string Type
		{
			get { return _type; }
			set { _type = value; }
		}
	}
}
