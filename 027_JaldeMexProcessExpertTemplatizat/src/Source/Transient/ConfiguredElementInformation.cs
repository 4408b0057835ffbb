namespace JaldeMex.ProcessExpert.Templatization.Source.Transient
{
	using System.Collections.Generic;
	using Core;
	using Queries;
	using Resources;
	using System.Runtime.Serialization;

	/// <summary>
	/// Transient class that represents the information for a ConfiguredElement element
	/// </summary>
	[DataContract( Name = "ConfiguredElementInformation", Namespace = "JaldeMex.ProcessExpert.Templatization.Source.Transient" )]
	public class ConfiguredElementInformation : BaseConfiguredElementInformation
	{
		/// <summary>
		/// ConfiguredElementInformation adds a connection type and two string maps on top of the
		/// base element information.
		/// </summary>
		private string _connectiontype;

		private Dictionary<string, string> _attributes;

		private Dictionary<string, string> _inerfacehmiconnections;

		/// <summary>
		/// Gets or sets the type of the connection.
		/// </summary>
		/// <value>The type of the connection.</value>
		[DataMember(Name="ConnectionType")]
		public string ConnectionType
		{
			get { return _connectiontype; }
			set { _connectiontype = value; }
		}

		/// <summary>
		/// Gets or sets the attributes.
		/// </summary>
		/// <value>The attributes.</value>
		[DataMember(Name="Attributes")]
		public Dictionary<string, string> Attributes
		{
			get { return _attributes; }
			set { _attributes = value; }
		}

		/// <summary>
		/// The misspelled wire name InerfaceHmiConnections is part of the contract. Correcting it
		/// would break peers that use the current name.
		/// </summary>
		[DataMember(Name="InerfaceHmiConnections")]
		public Dictionary<string, string> InerfaceHmiConnections
		{
			get { return _inerfacehmiconnections; }
			set { _inerfacehmiconnections = value; }
		}
	}
}
