using System;
using System.Diagnostics.Contracts;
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
using System.ServiceModel;
using JaldeMex.ProcessExpert.Technology.Facets.Throttle;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries.Projections;
namespace JaldeMex.ProcessExpert.Templatization
 {
	#region Types

	#endregion

	#region Fields

	#endregion

	#region Constructors

	#endregion

	#region Properties

	#endregion

	#region Methods

	#endregion

	#region TemplateCreationNotification

	/// <summary>
	/// Client notification raised when an attempting to create objects.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "TemplateCreationNotification")]
	public class TemplateCreationNotification : NotificationItemBase
	{

		#region Constructors

		/// <exclude/>
		public TemplateCreationNotification(): base()
		{

		}
		#endregion

		#region Properties
		/// <summary>
		/// The notification properties are plain holders with public setters and no change
		/// notification.
		/// </summary>
		private System.Guid _sessionid;

		/// <summary>
		/// Id of the session
		/// </summary>
		[DataMember(Name = "SessionID")]
		public System.Guid SessionID
		{
			get
			{
				return _sessionid;
			}
			set
			{
				_sessionid = value;;
			}
		}

		private string _warning;

		/// <summary>
		/// Warning message
		/// </summary>
		[DataMember(Name = "Warning")]
		public string Warning
		{
			get
			{
				return _warning;
			}
			set
			{
				_warning = value;;
			}
		}

		/// <summary>
		/// The server uses Action to decide how to proceed with the creation.
		/// </summary>
		private TemplateAction _action;

		/// <summary>
		/// Defines the action to be taken on the server.
		/// </summary>
		[DataMember(Name = "Action")]
		public TemplateAction Action
		{
			get
			{
				return _action;
			}
			set
			{
				_action = value;;
			}
		}
		#endregion
	}
	#endregion
	#region DuplicateTemplateCancelledFault

	/// <summary>
	/// Fault when cancelling a duplicate template operation
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "DuplicateTemplateCancelledFault")]
	public class DuplicateTemplateCancelledFault : ServerInternalFault
	{
	}

	#endregion

	#region TemplateExistsFault

	/// <summary>
	/// Class to handle the TemplateExistsFault
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "TemplateExistsFault")]
	public class TemplateExistsFault : ServerInternalFault
	{
	}
	#endregion
	#region ObjectLimit

	/// <summary>
	/// Class to contain the count information for IObjectLimit
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "ObjectLimit")]
	public class ObjectLimit
	{
		/// <summary>
		/// This is a plain data holder that raises no PropertyChanged. Template is a type name as a
		/// string, and Count is a plain int with no range check.
		/// </summary>
		private string _template;

		/// <summary>
		/// The template type
		/// </summary>
		[DataMember(Name = "Template")]
		public string Template
		{
			get
			{
				return _template;
			}
			set
			{
				_template = value;;
			}
		}

		private int _count;

		/// <summary>
		/// The count of objects
		/// </summary>
		[DataMember(Name = "Count")]
		public int Count
		{
			get
			{
				return _count;
			}
			set
			{
				_count = value;;
			}
		}
	}

	#endregion
	#region Change

	/// <summary>
	/// Every object can have a set of changes that can hold information about a change on the object.
	/// The interface holds the date and time the change was done, along with the user, the object version, the state,
	/// (i.e. "Submitted", "Rejected"), an action string (i.e. "Check-In"), and a description describing changes
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "Change")]
	public class Change : JaldeMex.ProcessExpert.Data.Entity
	{

		#region Constructors

		/// <exclude/>
		public Change(): base()
		{

		}
		#endregion

		#region Properties
		/// <summary>
		/// The Change properties have internal setters, so outside this assembly they are filled
		/// only by deserialization or Reload.
		/// </summary>
		private System.DateTime _datetime;

		/// <summary>
		/// Gets or sets the Date and Time when the change was made
		/// </summary>
		[DataMember(Name = "DateTime")]
		public System.DateTime DateTime
		{
			get
			{
				return _datetime;
			}
			// Unlike the other setters, DateTime raises PropertyChanged on every assignment, even
			// when the value is equal, so a Reload always fires it.
			internal set
			{
				_datetime = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("DateTime"));
			}
		}

		private string _user;

		/// <summary>
		/// Gets or sets the User of the change
		/// </summary>
		[DataMember(Name = "User")]
		public string User
		{
			get
			{
				return _user;
			}
			internal set
			{
				if (_user != value)
				{
					_user = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("User"));
				}
			}
		}

		private string _identifier;

		/// <summary>
		/// Gets or sets the Identifier of the change item
		/// </summary>
		[DataMember(Name = "Identifier")]
		public string Identifier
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

		private System.Version _version;

		/// <summary>
		/// Gets or sets the version number of the change.
		/// Usually produces <i>Major.Minor.Build.Revision</i> where <i>Minor</i> number is the number of
		/// times this specific object has been modified, and the <i>Revision</i> is the number of attempts
		/// an user tried to upgrade this version of the object. This number can be higher than the number of changes shown
		/// in the Edit Template dialogs.
		/// </summary>
		[DataMember(Name = "Version")]
		public System.Version Version
		{
			get
			{
				return _version;
			}
			internal set
			{
				// System.Version is a reference type, so != compares by value through its
				// operator, and an equal version reloads silently.
				if (_version != value)
				{
					_version = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Version"));
				}
			}
		}

		private StateType _state;

		/// <summary>
		/// Gets or sets the state of the change
		/// </summary>
		[DataMember(Name = "State")]
		public StateType State
		{
			get
			{
				return _state;
			}
			internal set
			{
				if (_state != value)
				{
					_state = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("State"));
				}
			}
		}

		private string _action;

		/// <summary>
		/// Gets or sets the action. For example, it could indicate "Create New" or "Check-In"
		/// </summary>
		[DataMember(Name = "Action")]
		public string Action
		{
			get
			{
				return _action;
			}
			internal set
			{
				if (_action != value)
				{
					_action = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Action"));
				}
			}
		}

		private string _description;

		/// <summary>
		/// Gets or sets the user description of the change
		/// </summary>
		[DataMember(Name = "Description")]
		public string Description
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

			Change v = newValue as Change;
			if (v != null)
			{
				// The fields are copied one by one in declaration order, and each fires
				// PropertyChanged only on change, except DateTime, which always fires.
				this.DateTime = v.DateTime;
				this.User = v.User;
				this.Identifier = v.Identifier;
				this.Version = v.Version;
				this.State = v.State;
				this.Action = v.Action;
				this.Description = v.Description;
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

	#endregion
		#region Category

	/// <summary>
	/// Container for base parameter instances
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "Category")]
	public class Category : JaldeMex.ProcessExpert.Data.Entity, IIdentifiable
	{
		private String _identifier;
		/// <summary>
		/// Parameters is dereferenced without a null check in flush, reload and delete, so it must
		/// be set first.
		/// </summary>
		private References<BaseParameter> _parameters;

		#region Constructors

		/// <exclude/>
		public Category(): base()
		{

		}
		#endregion

		#region Properties

		/// <summary>
		/// The identifier of the category. 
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
				if (_identifier != value)
				{
					_identifier = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Identifier"));
				}
			}
		}

		/// <summary>
		/// The references to all the base parameters in this category.
		/// </summary>
		[DataMember(Name = "Parameters")]
		public References<BaseParameter> Parameters
		{
			get
			{
				return _parameters;
			}
			internal set
			{
				if (_parameters != value)
				{
					_parameters = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Parameters"));
				}
			}
		}

		#endregion

		#region Methods

		/// <exclude/>
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
			Parameters.FlushEventsQueue();
		}

		/// <exclude/>
		public override void Reload(object newValue)
		{

			base.Reload(newValue);

			Category v = newValue as Category;
			if (v != null)
			{
				this.Identifier = v.Identifier;
				// Parameters are merged in place so the collection instance stays the same.
				this.Parameters.ApplyChanges(v.Parameters);
			}
		}

		/// <exclude/>
		public override void OnDelete()
		{
			// Parameter references are cleared before the base deletion.
			Parameters.ClearReferences();
			base.OnDelete();
		}

		/// <exclude/>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion
	}
	#endregion
		#region Folder

	/// <summary>
	/// Container for templates and folders.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "Folder")]
	public class Folder : Group, IIdentifiable
	{
		private Boolean _isplatformfolder;

		#region Constructors

		/// <exclude/>
		public Folder(): base()
		{

		}
		#endregion

		#region Properties

		/// <summary>
		/// Determines if the folder is a Platform Folder or not (user-created).
		/// </summary>
		[DataMember(Name = "IsPlatformFolder")]
		public Boolean IsPlatformFolder
		{
			get
			{
				return _isplatformfolder;
			}
			// IsPlatformFolder is set silently, so Reload changes it without raising
			// PropertyChanged.
			internal set
			{
				_isplatformfolder = value;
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

			Folder v = newValue as Folder;
			if (v != null)
			{
				// Identifier, Description and Children are reloaded first by Group, then this
				// flag.
				this.IsPlatformFolder = v.IsPlatformFolder;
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
	#endregion
		#region ExposedInclude

	/// <summary>
	/// Container for all the includes to expose as part of a facet.
	/// Expose is inherited to allow multiple-level feature exposures.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "ExposedInclude")]
	public class ExposedInclude : Complex, IIdentifiable
	{
		private System.Guid _signature;
		/// <summary>
		/// Only the reference is serialized, under the name Target. The Target property resolves it
		/// and gives null when it is absent.
		/// </summary>
		[DataMember(Name = "Target")]
		private Data.Reference<Include> _target;

		#region Constructors

		/// <exclude/>
		public ExposedInclude(): base()
		{

		}
		#endregion

		#region Properties
		/// <summary>
		/// The signature of the include.
		/// </summary>
		[DataMember(Name = "Signature")]
		public virtual System.Guid Signature
		{
			get
			{
				return _signature;
			}
			// Signature is set silently, so a reloaded Signature raises no event.
			internal set
			{
				_signature = value;
			}
		}

		/// <summary>
		/// The reference to the include to be exposed.
		/// </summary>
        public Include Target
        {
            get
            {
                if (_target != null)
                {
                    return _target.Value;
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

			ExposedInclude v = newValue as ExposedInclude;
			if (v != null)
			{
				this.Signature = v.Signature;
				// The target link is changed through UpdateOneToOneRelationship so that an event
				// fires only when the key differs.
				if (v._target != null)
				{
					this.UpdateOneToOneRelationship("Target", v._target.Key);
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
			// "Target" is matched ignoring case. Once handled, the base is not called.
			if (String.Compare(relationship, "Target", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (_target.Update(relatedObjectId))
				{
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
				}
				return;
			}
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion
	}
	#endregion
		#region ExposedNested

	/// <summary>
	/// Container for nested definitions to be exposed. Not direct instances of this definition are allowed.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization", Name = "ExposedNested")]
	public class ExposedNested : ExposedPortMember, IIdentifiable, IBindable, IExplodable, ICachable
	{
		private bool _isexploded;
		/// <summary>
		/// The nested target is serialized through this reference field alone.
		/// </summary>
		[DataMember(Name = "Target")]
		private Data.Reference<Nested> _target;
		private RoleType _role;
		private Cardinality _cardinality;
		private Interface _interface;

		#region Constructors

		/// <exclude/>
		public ExposedNested(): base()
		{

		}
		#endregion

		#region Properties

		/// <summary>
		/// Determines if the Phase Class is to be exploded when added as a member of an instance.
		/// </summary>
		[DataMember(Name = "IsExploded")]
		public virtual bool IsExploded
		{
			get
			{
				return _isexploded;
			}
			internal set
			{
				if (_isexploded != value)
				{
					_isexploded = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsExploded"));
				}
			}
		}

		/// <summary>
		/// Determines the target role of the target nested.
		/// </summary>
        [DataMember(Name = "Role")]
        public RoleType Role
        {
            get
            {
                return _role;
            }
			// Role, Cardinality and Interface set their fields silently, so Reload updates them
			// without PropertyChanged.
			internal set
			{
				_role = value;
			}
        }

		/// <summary>
		/// Determines the cardinality of the target nested.
		/// </summary>
        [DataMember(Name = "Cardinality")]
        public Cardinality Cardinality
        {
            get
            {
                return _cardinality;
            }
			internal set
			{
				_cardinality = value;
			}
        }
		/// <summary>
		/// Determines the interface associated to the nested member.
		/// </summary>
        [DataMember(Name = "Interface")]
        public Interface Interface
        {
            get
            {
                return _interface;
            }
			internal set
			{
				_interface = value;
			}
        }
        
		/// <summary>
		/// The reference to the nested to be exposed.
		/// </summary>
        public Nested Target
        {
            get
            {
                if (_target != null)
                {
                    return _target.Value;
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

			ExposedNested v = newValue as ExposedNested;
			if (v != null)
			{
				this.IsExploded = v.IsExploded;
				// The target key is applied before Role, Cardinality and Interface. Only
				// IsExploded and a change of Target raise events here.
				if (v._target != null)
				{
					this.UpdateOneToOneRelationship("Target", v._target.Key);
				}
				this.Role = v.Role;
				this.Cardinality = v.Cardinality;
				this.Interface = v.Interface;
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
			// "Target" is matched ignoring case. Other names are left to ExposedPortMember.
			if (String.Compare(relationship, "Target", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (_target.Update(relatedObjectId))
				{
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
				}
				return;
			}
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion
	}
	#endregion
}
