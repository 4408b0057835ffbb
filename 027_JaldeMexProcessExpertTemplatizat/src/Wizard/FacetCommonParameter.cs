namespace JaldeMex.ProcessExpert.Templatization.Wizard
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	/// <summary>
	/// Class used to transport the template composition common parameter
	/// </summary>
	[DataContract( Name = "FacetCommonParameter", Namespace = "JaldeMex.ProcessExpert.Templatization.Wizard" )]
	public class FacetCommonParameter
	{
		/// <summary>
		/// The template identifier
		/// </summary>
		private string _templateidentifier;

		/// <summary>
		/// The template version
		/// </summary>
		private System.Version _templateversion;

		/// <summary>
		/// The folder
		/// </summary>
		private Group _folder;

		/// <summary>
		/// The change description for the creation context
		/// </summary>
		private string _changedescription;

		/// <summary>
		/// The usability state of the template
		/// </summary>
		private StateType _usabilitystate;

		/// <summary>
		/// A value indicating if the document should be included
		/// </summary>
		private bool _includedocument;

		/// <summary>
		/// The template optional children elements list
		/// </summary>
		private Dictionary<string, string> _optionaltemplates;

		/// <summary>
		/// The templates descriptions
		/// </summary>
		private Dictionary<string, string> _templatedescriptions;

		/// <summary>
		/// The interface hmi connections
		/// </summary>
		private Dictionary<string, string> _interfacehmiconnections;

		/// <summary>
		/// Gets or sets the template identifier
		/// </summary>
		/// <value>
		/// The template identifier
		/// </value>
		[DataMember( Name = "TemplateIdentifier" )]
		public string TemplateIdentifier
		{
			// Together with TemplateVersion, this identifies the template being created.
			get { return _templateidentifier; }
			set { _templateidentifier = value; }
		}

		/// <summary>
		/// Gets or sets the template version
		/// </summary>
		/// <value>
		/// The template version
		/// </value>
		[DataMember( Name = "TemplateVersion" )]
		public System.Version TemplateVersion
		{
			// Unlike the other version fields, this one is a System.Version, so its format is
			// checked when the value is built, not later.
			get { return _templateversion; }
			set { _templateversion = value; }
		}

		/// <summary>
		/// Gets or sets the folder
		/// </summary>
		/// <value>
		/// The folder value
		/// </value>
		[DataMember( Name = "Folder" )]
		public Group Folder
		{
			// Group is the catalog folder that receives the template.
			get { return _folder; }
			set { _folder = value; }
		}

		/// <summary>
		/// Gets or sets the change description
		/// </summary>
		/// <value>
		/// The comment value
		/// </value>
		[DataMember( Name = "ChangeDescription" )]
		public string ChangeDescription
		{
			// Free text recorded with the creation. It may be null when the user gives none.
			get { return _changedescription; }
			set { _changedescription = value; }
		}

		/// <summary>
		/// Gets or sets the usability state of the template
		/// </summary>
		/// <value>
		/// The usability state value
		/// </value>
		[DataMember( Name = "UsabilityState" )]
		public StateType UsabilityState
		{
			// The StateType value is sent as it stands, so the enum members must match on both
			// ends.
			get { return _usabilitystate; }
			set { _usabilitystate = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether [include document].
		/// </summary>
		/// <value>
		///   <c>true</c> if [include document]; otherwise, <c>false</c>.
		/// </value>
		[DataMember( Name = "IncludeDocument" )]
		public bool IncludeDocument
		{
			// Defaults to false when the member is missing from the message.
			get { return _includedocument; }
			set { _includedocument = value; }
		}

		/// <summary>
		/// Gets or sets the optional templates collection
		/// </summary>
		/// <value>
		/// The optional templates collection
		/// </value>
		[DataMember( Name = "OptionalTemplates" )]
		public Dictionary<string, string> OptionalTemplates
		{
			// The three dictionaries are string to string maps with string keys. Duplicate keys
			// are impossible once a map is built, and each may be null if never set.
			get { return _optionaltemplates; }
			set { _optionaltemplates = value; }
		}

		/// <summary>
		/// Gets or sets the template descriptions collection
		/// </summary>
		/// <value>
		/// The template descriptions collection
		/// </value>
		[DataMember( Name = "TemplateDescriptions" )]
		public Dictionary<string, string> TemplateDescriptions
		{
			// Description text keyed by template.
			get { return _templatedescriptions; }
			set { _templatedescriptions = value; }
		}

		/// <summary>
		/// Gets or sets the interface hmi connections.
		/// </summary>
		/// <value>
		/// The interface hmi connections.
		/// </value>
		[DataMember( Name = "InterfaceHmiConnections" )]
		public Dictionary<string, string> InterfaceHmiConnections
		{
			// The interface HMI connections for the wizard.
			get { return _interfacehmiconnections; }
			set { _interfacehmiconnections = value; }
		}
	}
}
