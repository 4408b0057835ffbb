namespace JaldeMex.ProcessExpert.Templatization.Wizard
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	/// <summary>
	/// Class that represent a Template composition element
	/// </summary>
	[DataContract( Name = "TemplateCompositionItem", Namespace = "JaldeMex.ProcessExpert.Templatization.Wizard" )]
	public class TemplateCompositionItem
	{
		/// <summary>
		/// The element name
		/// </summary>
		private string _elementname;

		/// <summary>
		/// The identifier name for this element
		/// </summary>
		private string _identifier;

		/// <summary>
		/// The version for this element
		/// </summary>
		private string _version;

		/// <summary>
		/// Indicates if this element is optional
		/// </summary>
		private string _isoptional;

		/// <summary>
		/// Indicates if the is optional option is hidden
		/// </summary>
		private bool _isoptionalhidden;

		/// <summary>
		/// The elements children
		/// </summary>
		private List<TemplateCompositionItem> _children;

		/// <summary>
		/// The icon resource key associated to this element
		/// </summary>
		private string _iconresourcekey;

		/// <summary>
		/// The template location (file of folder) in the catalog
		/// </summary>
		private string _location;

		/// <summary>
		/// The template description
		/// </summary>
		private string _description;

		/// <summary>
		/// The flag whether the user can edit the description
		/// </summary>
		private bool _caneditdescription;

		/// <summary>
		/// Gets or sets the name of the element
		/// </summary>
		/// <value>
		/// The name of the element
		/// </value>
		[DataMember( Name = "ElementName" )]
		public string ElementName
		{
			// The name shown for this element in the wizard tree.
			get { return _elementname; }
			set { _elementname = value; }
		}

		/// <summary>
		/// Gets or sets the identifier
		/// </summary>
		/// <value>
		/// The identifier value
		/// </value>
		[DataMember( Name = "Identifier" )]
		public string Identifier
		{
			// Together with Version, this names which template the element refers to.
			get { return _identifier; }
			set { _identifier = value; }
		}

		/// <summary>
		/// Gets or sets the version
		/// </summary>
		/// <value>
		/// The version value
		/// </value>
		[DataMember( Name = "Version" )]
		public string Version
		{
			// Version is carried as free text, not as System.Version, so its format is never
			// checked here.
			get { return _version; }
			set { _version = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="TemplateCompositionItem" /> is optional.
		/// </summary>
		/// <value>
		///   <c>true</c> if optional; otherwise, <c>false</c>.
		/// </value>
		[DataMember( Name = "IsOptional" )]
		public string IsOptional
		{
			// Despite the boolean wording, IsOptional is a string, so its value is compared as
			// text rather than parsed as a bool, and it may be null.
			get { return _isoptional; }
			set { _isoptional = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="TemplateCompositionItem" /> is isoptionalhidden.
		/// </summary>
		/// <value>
		///   <c>true</c> if isoptionalhidden; otherwise, <c>false</c>.
		/// </value>
		[DataMember( Name = "IsOptionalHidden" )]
		public bool IsOptionalHidden
		{
			// Only controls whether the optional choice is shown; it is independent of the
			// IsOptional value.
			get { return _isoptionalhidden; }
			set { _isoptionalhidden = value; }
		}

		/// <summary>
		/// Gets or sets the list of children
		/// </summary>
		/// <value>
		/// The list of children
		/// </value>
		[DataMember( Name = "Children" )]
		public List<TemplateCompositionItem> Children
		{
			// Children makes the composition a recursive tree. A null list and an empty list both
			// mean a leaf, and callers must handle either.
			get { return _children; }
			set { _children = value; }
		}

		/// <summary>
		/// Gets or sets the icon resource key
		/// </summary>
		/// <value>
		/// The icon resource key value
		/// </value>
		[DataMember( Name = "IconResourceKey" )]
		public string IconResourceKey
		{
			// A key for looking up the icon, not the image itself.
			get { return _iconresourcekey; }
			set { _iconresourcekey = value; }
		}

		/// <summary>
		/// Gets or sets the location (file of folder) of the associated template
		/// </summary>
		/// <value>
		/// The location.
		/// </value>
		[DataMember( Name = "Location" )]
		public string Location
		{
			// Location may name either a file or a folder in the catalog, so consumers must handle
			// both forms.
			get { return _location; }
			set { _location = value; }
		}

		/// <summary>
		/// Gets or sets the description of the associated template
		/// </summary>
		/// <value>
		/// The Description.
		/// </value>
		[DataMember( Name = "Description" )]
		public string Description
		{
			// Description is only meant to be changed by the user when CanEditDescription is true;
			// nothing in this class enforces that.
			get { return _description; }
			set { _description = value; }
		}

		/// <summary>
		/// Gets or sets the flag whether the user can edit the description
		/// </summary>
		/// <value>
		/// The CanEditDescription.
		/// </value>
		[DataMember( Name = "CanEditDescription" )]
		public bool CanEditDescription
		{
			// Defaults to false when the member is missing from the message.
			get { return _caneditdescription; }
			set { _caneditdescription = value; }
		}
	}
}
