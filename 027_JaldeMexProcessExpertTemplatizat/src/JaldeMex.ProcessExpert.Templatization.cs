using System;
using System.Diagnostics.Contracts;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.CachingBase;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Checksums;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries.Filters;
using JaldeMex.ProcessExpert.FoundationEssentials.Utilities;
using JaldeMex.ProcessExpert.PeSystems;
using JaldeMex.ProcessExpert.PeSystems.Security;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Repository.Checksums;
using JaldeMex.ProcessExpert.Repository.Queries;
using JaldeMex.ProcessExpert.Repository.Utilities;
using JaldeMex.ProcessExpert.Technology.Facets;
using JaldeMex.ProcessExpert.Technology.Facets.Constraints;
using JaldeMex.ProcessExpert.Technology.Facets.Modifications;
using JaldeMex.ProcessExpert.Technology.Utilities;
using System.Xml.Linq;
using System.ServiceModel;
using JaldeMex.ProcessExpert.Technology.Facets.Throttle;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries.Projections;
namespace JaldeMex.ProcessExpert.Templatization
 {
    /// <summary>
    /// Base interface for all constituents kind or reference (Alias).
    /// Constituent and reference have only one direct derived class (one aggregate target).
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "Constituent")]
	public abstract class Constituent : Block, IIdentifiable
	{
		#region Types

		#endregion

		#region Fields

		/// <summary>
		/// Backing fields for Type and Version. Both are copied from the incoming object in Reload.
		/// </summary>
		private String _type;
		private String _version;

		#endregion

		#region Constructors

		/// <exclude/>
		protected Constituent()
		{

		}

		#endregion

		#region Properties

		/// <summary>
		/// Defines if this constituent is a Reference or a Constituent. The value
		/// defines also the aggregate kind where this object is created. 
		/// </summary>
		[DataMember(Name = "Type")]
		public virtual String Type
		{
			get
			{
				return _type;
			}
			internal set
			{
				// PropertyChanged is raised only when the value really differs, so a Reload that
				// carries the same Type stays silent.
				if (_type != value)
				{
					_type = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Type"));
				}
			}
		}

		/// <summary>
		/// Version of the object. Deprecated.
		/// </summary>
		[DataMember(Name = "Version")]
		public String Version
		{
			get
			{
				return _version;
			}
			internal set
			{
				if (_version != value)
				{
					_version = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Version"));
				}
			}
		}

		#endregion

		#region Methods

		/// <exclude/>
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		/// <exclude/>
		public override void Reload(object newValue)
		{

			// The base state is reloaded first and this level's fields after it, so listeners see
			// derived-level changes last.
			base.Reload(newValue);

			// A newValue of another type, or null, reloads only the base part and leaves Type and
			// Version untouched.
			Constituent v = newValue as Constituent;
			if (v != null)
			{
				this.Type = v.Type;
				this.Version = v.Version;
			}
		}

		/// <exclude/>
		public override void OnDelete()
		{
			base.OnDelete();
		}

		/// <exclude/>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion
	}

	/// <summary>
    /// Function class.
    /// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "Function")]
	public abstract class Function : Block, IIdentifiable
	{
		#region Types

		#endregion

		#region Fields

		private Boolean _isextensible;

		#endregion

		#region Constructors

		/// <exclude/>
		protected Function()
		{

		}

		#endregion

		#region Properties

		/// <summary>
		/// Determines if the function can be overridden in aggregates. If false, flags the root phase as non extensible
		/// </summary>
		[DataMember(Name = "IsExtensible")]
		public Boolean IsExtensible
		{
			get
			{
				return _isextensible;
			}
			// Unlike most setters here, this one raises no PropertyChanged, so a Reload that flips
			// IsExtensible is not observable through the event.
			internal set
			{
				_isextensible = value;
			}
		}

		#endregion

		#region Methods

		/// <exclude/>
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		/// <exclude/>
		public override void Reload(object newValue)
		{

			base.Reload(newValue);

			Function v = newValue as Function;
			if (v != null)
			{
				this.IsExtensible = v.IsExtensible;
			}
		}

		/// <exclude/>
		public override void OnDelete()
		{
			base.OnDelete();
		}

		/// <exclude/>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion
	}

	/// <summary>
    /// Base interface for all object models templates.
    /// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "Template")]
	public abstract class Template : BaseTemplate, IIdentifiable
	{
		#region Types

		#endregion

		#region Fields

		/// <summary>
		/// The Attributes and Categories collections are dereferenced without null checks in
		/// FlushEventsQueue, Reload and OnDelete. They must be assigned before any of those run.
		/// </summary>
		private TemplateType _type;
		private String _subtype;
		private References<Templatization.Attribute> _attributes;
		private References<Templatization.Category> _categories;

		#endregion

		#region Constructors

		/// <exclude/>
		protected Template()
		{

		}

		#endregion

		#region Properties

		/// <summary>
		/// The type of the template. See <see cref="JaldeMex.ProcessExpert.Templatization.TemplateType"/>
		/// </summary>
		[DataMember(Name = "Type")]
		public virtual TemplateType Type
		{
			get
			{
				return _type;
			}
			// Type and Subtype set the field silently, with no PropertyChanged on Reload.
			internal set
			{
				_type = value;
			}
		}

		/// <summary>
		/// The subtype of the template. Available only if type is different from simple. 
		/// If the type is ComplexExposedComposite, values can be Point, Topological, Control, or Hydraulic.
		/// </summary>
		[DataMember(Name = "Subtype")]
		public String Subtype
		{
			get
			{
				return _subtype;
			}
			internal set
			{
				_subtype = value;
			}
		}

		/// <summary>
		/// All the attributes that are part of the template. 
		/// See <see cref="JaldeMex.ProcessExpert.Templatization.Attribute"/>
		/// </summary>
		[DataMember(Name = "Attributes")]
		public References<Templatization.Attribute> Attributes
		{
			get
			{
				return _attributes;
			}
			internal set
			{
				if (_attributes != value)
				{
					_attributes = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Attributes"));
				}
			}
		}

		/// <summary>
		/// Determines the category where the template belongs to.
		/// </summary>
		[DataMember(Name = "Categories")]
		public References<Templatization.Category> Categories
		{
			get
			{
				return _categories;
			}
			internal set
			{
				if (_categories != value)
				{
					_categories = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Categories"));
				}
			}
		}

		#endregion

		#region Methods

		/// <exclude/>
		public override void FlushEventsQueue()
		{
			// The base queue is flushed before the owned collections, so entity-level events come
			// out ahead of collection events.
			base.FlushEventsQueue();
			Attributes.FlushEventsQueue();
			Categories.FlushEventsQueue();
		}

		/// <exclude/>
		public override void Reload(object newValue)
		{
			base.Reload(newValue);

			Template v = newValue as Template;
			if (v != null)
			{
				this.Type = v.Type;
				this.Subtype = v.Subtype;
				// The collections are merged in place with ApplyChanges rather than replaced, so
				// the existing collection instances and their subscribers are kept.
				this.Attributes.ApplyChanges(v.Attributes);
				this.Categories.ApplyChanges(v.Categories);
			}
		}

		/// <exclude/>
		public override void OnDelete()
		{
			// References are cleared before base.OnDelete, while this entity is still intact.
			Attributes.ClearReferences();
			Categories.ClearReferences();
			base.OnDelete();
		}

		/// <exclude/>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion
	}

	/// <summary>
    /// Base interface for all object templates of type composite.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "Composite")]
	public abstract class Composite : Template, IIdentifiable
	{
		#region Types

		#endregion

		#region Fields

		#endregion

		#region Constructors

		/// <exclude/>
		protected Composite()
		{

		}

		#endregion

		#region Properties

		#endregion

		#region Methods

		/// <exclude/>
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		/// <exclude/>
		public override void Reload(object newValue)
		{

			base.Reload(newValue);
		}

		/// <exclude/>
		public override void OnDelete()
		{
			base.OnDelete();
		}

		/// <exclude/>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion
	}

	/// <summary>
    /// Base interface for all object templates of type facet.
    /// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "Facet")]
	public abstract class Facet : Template, IIdentifiable
	{
		#region Types

		#endregion

		#region Fields

		/// <summary>
		/// Only the reference field is serialized, under the name PrivateContent. The
		/// PrivateContent property is read-only and resolves the reference on access.
		/// </summary>
		[DataMember(Name = "PrivateContent")]
		private Data.Reference<GlobalContent> _privatecontent;
		private References<GlobalContentReference> _sharedcontents;

		#endregion

		#region Constructors

		/// <exclude/>
		protected Facet()
		{

		}

		#endregion

		#region Properties
    
		/// <summary>
		/// The content associated to the facet. A file containing the element definition (XML).
		/// </summary>
        public GlobalContent PrivateContent
        {
            get
            {
                // A missing reference gives null rather than an exception.
                if (_privatecontent != null)
                {
                    return _privatecontent.Value;
                }
                return null;
            }
        }

		/// <summary>
		/// Determines the list of shared contents which define the elements exposed by the aggregate.
		/// </summary>
		[DataMember(Name = "SharedContents")]
		public References<GlobalContentReference> SharedContents
		{
			get
			{
				return _sharedcontents;
			}
			internal set
			{
				if (_sharedcontents != value)
				{
					_sharedcontents = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("SharedContents"));
				}
			}
		}

		#endregion

		#region Methods

		/// <exclude/>
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
			SharedContents.FlushEventsQueue();
		}

		/// <exclude/>
		public override void Reload(object newValue)
		{

			base.Reload(newValue);

			Facet v = newValue as Facet;
			if (v != null)
			{
				// The content reference is routed through UpdateOneToOneRelationship so that
				// PropertyChanged fires only when the key really changes. This reads the key of
				// v's reference directly.
				if (v._privatecontent != null)
				{
					UpdateOneToOneRelationship("PrivateContent", v._privatecontent.Key);
				}
				this.SharedContents.ApplyChanges(v.SharedContents);
			}
		}

		/// <exclude/>
		public override void OnDelete()
		{
			// Shared content references are cleared before the base deletion runs.
			SharedContents.ClearReferences();
			base.OnDelete();
		}

		/// <exclude/>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			// Relationship names are matched ordinally and ignoring case, so "privatecontent" also
			// hits. A match returns without calling the base.
			if (String.Compare(relationship, "PrivateContent", StringComparison.OrdinalIgnoreCase) == 0)
			{
				// Update reports whether the key changed. The event is raised with the caller's
				// relationship string as given.
				if (_privatecontent.Update(relatedObjectId))
				{
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
				}
				return;
			}
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion
	}

	/// <summary>
	/// The base interface for both groups and templates.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "Node")]
	public abstract class Node : JaldeMex.ProcessExpert.Data.Entity, IIdentifiable
	{
		#region Types

		#endregion

		#region Fields

		/// <summary>
		/// For a Group this field is not used, because Group overrides Identifier with its own
		/// backing field.
		/// </summary>
		private String _identifier;
		/// <summary>
		/// Only the reference is serialized, under the name Parent. The Parent property resolves it
		/// and gives null when it is absent.
		/// </summary>
		[DataMember(Name = "Parent")]
		private Data.Reference<Group> _parent;

		#endregion

		#region Constructors

		/// <exclude/>
		protected Node()
		{

		}

		#endregion

		#region Properties

		/// <summary>
		/// The identifier of the element. 
		/// </summary>
		[DataMember(Name = "Identifier")]
		public virtual String Identifier
		{
			get
			{
				return _identifier;
			}
			internal set
			{
				_identifier = value;
			}
		}

		/// <summary>
		/// The reference to the target parent.
		/// </summary>
        public Group Parent
        {
            get
            {
                if (_parent != null)
                {
                    return _parent.Value;
                }
                return null;
            }
        }

		#endregion

		#region Methods

		/// <exclude/>
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		/// <exclude/>
		public override void Reload(object newValue)
		{

			base.Reload(newValue);

			Node v = newValue as Node;
			if (v != null)
			{
				// Identifier is virtual, so for a Group this assigns Group's own field.
				this.Identifier = v.Identifier;
				// The parent link goes through UpdateOneToOneRelationship so that the change event
				// fires only on a real change of key.
				if (v._parent != null)
				{
					this.UpdateOneToOneRelationship("Parent", v._parent.Key);
				}
			}
		}

		/// <exclude/>
		public override void OnDelete()
		{
			base.OnDelete();
		}

		/// <exclude/>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			// "Parent" is matched ignoring case. Other relationship names fall through to the
			// base.
			if (String.Compare(relationship, "Parent", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (_parent.Update(relatedObjectId))
				{
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
				}
				return;
			}
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion
	}

	/// <summary>
	/// Base interface for folders and platform object models.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "Group")]
	public abstract class Group : Node, IIdentifiable
	{
		#region Types

		#endregion

		#region Fields

		/// <summary>
		/// This shadows Node's _identifier. Through the override, Node.Reload and Group.Reload both
		/// write this field, and the second write is silent because the value is already equal.
		/// </summary>
		private String _identifier;
		private String _description;
		private Boolean _hasfolders;
		private Boolean _hasreferences;
		private References<Node> _children;

		#endregion

		#region Constructors

		/// <exclude/>
		protected Group()
		{

		}

		#endregion

		#region Properties

		/// <summary>
		/// The identifier of the Group.
		/// </summary>
		[DataMember(Name = "Identifier")]
		public override String Identifier
		{
			get
			{
				return _identifier;
			}
			internal set
			{
				if (_identifier != value)
				{
					_identifier = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Identifier"));
				}
			}
		}

		/// <summary>
		/// The description of the Group.
		/// </summary>
		[DataMember(Name = "Description")]
		public String Description
		{
			get
			{
				return _description;
			}
			internal set
			{
				if (_description != value)
				{
					_description = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Description"));
				}
			}
		}

		/// <summary>
		/// Determines if the current group has folders as children. 
		/// </summary>
		[DataMember(Name = "HasFolders")]
		public Boolean HasFolders
		{
			get
			{
				return _hasfolders;
			}
			internal set
			{
				if (_hasfolders != value)
				{
					_hasfolders = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HasFolders"));
				}
			}
		}

		/// <summary>
		/// Determines if the current group has object templates references as children. 
		/// </summary>
		[DataMember(Name = "HasReferences")]
		public Boolean HasReferences
		{
			get
			{
				return _hasreferences;
			}
			internal set
			{
				if (_hasreferences != value)
				{
					_hasreferences = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("HasReferences"));
				}
			}
		}

		/// <summary>
		/// Determines the list of all the child objects the group has. 
		/// </summary>
		[DataMember(Name = "Children")]
		public References<Node> Children
		{
			get
			{
				return _children;
			}
			internal set
			{
				if (_children != value)
				{
					_children = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Children"));
				}
			}
		}

		#endregion

		#region Methods

		/// <exclude/>
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
			// Children are flushed after the group's own queue.
			Children.FlushEventsQueue();
		}

		/// <exclude/>
		public override void Reload(object newValue)
		{
			base.Reload(newValue);

			Group v = newValue as Group;
			if (v != null)
			{
				this.Identifier = v.Identifier;
				this.Description = v.Description;
				// The children are merged in place before the Has* flags are updated, so flag
				// listeners run after the child list is current.
				this.Children.ApplyChanges(v.Children);
				this.HasFolders = v.HasFolders;
				this.HasReferences = v.HasReferences;
			}
		}

		/// <exclude/>
		public override void OnDelete()
		{
			// Child references are detached before the base deletion.
			Children.ClearReferences();
			base.OnDelete();
		}

		/// <exclude/>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion
	}
}
