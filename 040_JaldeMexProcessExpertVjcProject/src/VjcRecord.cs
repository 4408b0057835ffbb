/*
 * Defines the serializable entity types of a project model: a project holds clusters, pages, page
 * style settings and include and user-file collections, and each cluster holds tags, services and
 * client and server event containers. Each entity overrides the same four hooks. FlushEventsQueue
 * runs the base first and then its own collections. Reload runs the base, then copies from an
 * object of the same type through setters that raise PropertyChanged only on a real change.
 * OnDelete clears collections before the base runs, and UpdateOneToOneRelationship handles its own
 * single-reference names and passes the rest to the base. The transient classes carry data only
 * and raise no events.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Arguments;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.Parameters;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Project;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
	#region VjcRecord

	/// <summary>
	/// Abstract base for Cluster and CommunicationBoard. It adds no state, and each of its four
	/// hooks only calls the ProjectItem version, so subclasses get the ProjectItem behaviour
	/// through their base calls.
	/// </summary>
	[DataContract(Name = "VjcRecord", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public abstract class VjcRecord : ProjectItem, IIdentifiable
	{

		#region Public/Protected/Internal Methods

		#region Entity Members Overridings

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion

		#endregion
	}

	#endregion

	#region VjcRecordContainer

	/// <summary>
	/// Abstract base for event containers owned by a Cluster. It holds a serialized single
	/// reference to that cluster and a tri-state flag, and it resolves the "Parent" relationship
	/// itself instead of passing it to Container.
	/// </summary>
	[DataContract(Name = "VjcRecordContainer", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public abstract class VjcRecordContainer : Container, IIdentifiable, IProgressable
	{

		#region Private Fields

		/// <summary>
		/// Nullable, so null, false and true are three separate states. It is serialized through
		/// the IoClusterModified property, not through the field.
		/// </summary>
		private Boolean? _ioclustermodified;

		/// <summary>
		/// DataMember sits on the private field so the relation is serialized under the name
		/// "Parent", while the public Parent property stays read-only and is not serialized itself.
		/// </summary>
		[DataMember(Name = "Parent")]
		private Reference<Cluster> _parent;

		#endregion

		#region Public/Protected/Internal Properties

		[DataMember(Name = "IoClusterModified")]
		public Boolean? IoClusterModified
		{
			get { return _ioclustermodified; }
			// Unlike the other setters in this file, this one has no equality check and raises no
			// PropertyChanged, so changes to the flag are silent.
			internal set { _ioclustermodified = value; }
		}

		public Cluster Parent
		{
			// Returns null while the reference field is unset; otherwise it returns whatever the
			// reference resolves to through Value.
			get { return _parent == null ? null : _parent.Value; }
		}

		#endregion

		#region Public/Protected/Internal Methods

		#region Entity Members Overridings

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		/// <summary>
		/// Runs the base reload first. The as-cast yields null for a null argument or a different
		/// type, and in that case only the base reload takes effect. The incoming object's _parent
		/// is dereferenced for its Key, so that object must carry a reference instance.
		/// </summary>
		public override void Reload(object newValue)
		{
			base.Reload(newValue);
			VjcRecordContainer typedNewValue = newValue as VjcRecordContainer;
			if (typedNewValue != null)
			{
				UpdateOneToOneRelationship("Parent", typedNewValue._parent.Key);
				// Copied through the silent setter, so a null in the incoming object also
				// overwrites a stored true or false without any event.
				IoClusterModified = typedNewValue.IoClusterModified;
			}
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		/// <summary>
		/// Names are matched with ordinal, case-insensitive comparison, and the event carries the
		/// caller's spelling. For example, passing "parent" updates _parent and, if Update returns
		/// true, raises PropertyChanged named "parent", not "Parent".
		/// </summary>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId) 
		{
			if (String.Compare(relationship, "Parent", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (_parent.Update(relatedObjectId))
				{
					OnPropertyChanged(new PropertyChangedEventArgs(relationship));
				}
				// Returning here keeps the base from also handling "Parent". An event is raised
				// only when Update reports true.
				return;
			}
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion

		#endregion
	}

	#endregion

	#region VjcService

	/// <summary>
	/// Abstract base for services placed in a Cluster. It adds two port numbers and the same
	/// serialized "Parent" reference handling as VjcRecordContainer.
	/// </summary>
	[DataContract(Name = "VjcService", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public abstract class VjcService : PeService, IIdentifiable
	{

		#region Private Fields

		/// <summary>
		/// Both port fields are serialized through their properties. The int defaults of 0 apply
		/// until a value is set.
		/// </summary>
		private Int32 _port;

		private Int32 _legacyport;

		[DataMember(Name = "Parent")]
		private Reference<Cluster> _parent;

		#endregion

		#region Public/Protected/Internal Properties

		[DataMember(Name = "Port")]
		public Int32 Port
		{
			get { return _port; }
			internal set
			{
				// Raises the event only on an actual change. Setting 502 over a stored 502 does
				// nothing, while setting 8080 over 502 stores the new value and raises one "Port"
				// notification.
				if (_port != value)
				{
					_port = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Port"));
				}
			}
		}

		[DataMember(Name = "LegacyPort")]
		public Int32 LegacyPort
		{
			get { return _legacyport; }
			internal set
			{
				if (_legacyport != value)
				{
					_legacyport = value;
					OnPropertyChanged(new PropertyChangedEventArgs("LegacyPort"));
				}
			}
		}

		public Cluster Parent
		{
			get { return _parent == null ? null : _parent.Value; }
		}

		#endregion

		#region Public/Protected/Internal Methods

		#region Entity Members Overridings

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		/// <summary>
		/// Order is base reload, then Parent, then Port, then LegacyPort. Because the setters check
		/// equality, reloading an identical object raises no Port or LegacyPort events. The Parent
		/// step reads the incoming _parent.Key directly, so that reference must exist.
		/// </summary>
		public override void Reload(object newValue)
		{
			base.Reload(newValue);
			VjcService typedNewValue = newValue as VjcService;
			if (typedNewValue != null)
			{
				UpdateOneToOneRelationship("Parent", typedNewValue._parent.Key);
				Port = typedNewValue.Port;
				LegacyPort = typedNewValue.LegacyPort;
			}
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		/// <summary>
		/// Any name other than "Parent", case-insensitive, such as "Port", falls through to
		/// PeService unchanged.
		/// </summary>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			if (String.Compare(relationship, "Parent", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (_parent.Update(relatedObjectId))
				{
					OnPropertyChanged(new PropertyChangedEventArgs(relationship));
				}
				return;
			}
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion

		#endregion
	}

	#endregion

	#region PageStyleSettingTransient

	/// <summary>
	/// Plain data carrier that is not an entity. It has public setters with no change notification
	/// and no lifecycle hooks. Compared with PageStyleSetting, it adds a Description and a 64-bit
	/// PageStyleKey.
	/// </summary>
	[DataContract(Name = "PageStyleSettingTransient", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public class PageStyleSettingTransient
	{

		#region Private Fields

		private String _pagestyleidentifier;

		private String _description;

		private Int64 _pagestylekey;

		private Boolean _isdefault;

		private String _pagefilename;

		private Boolean _candelete;

		#endregion

		#region Public/Protected/Internal Properties

		[DataMember(Name = "PageStyleIdentifier")]
		public String PageStyleIdentifier
		{
			get { return _pagestyleidentifier; }
			set { _pagestyleidentifier = value; }
		}

		[DataMember(Name = "Description")]
		public String Description
		{
			get { return _description; }
			set { _description = value; }
		}

		[DataMember(Name = "PageStyleKey")]
		public Int64 PageStyleKey
		{
			get { return _pagestylekey; }
			set { _pagestylekey = value; }
		}

		[DataMember(Name = "IsDefault")]
		public Boolean IsDefault
		{
			get { return _isdefault; }
			set { _isdefault = value; }
		}

		[DataMember(Name = "PageFileName")]
		public String PageFileName
		{
			get { return _pagefilename; }
			set { _pagefilename = value; }
		}

		[DataMember(Name = "CanDelete")]
		public Boolean CanDelete
		{
			get { return _candelete; }
			set { _candelete = value; }
		}

		#endregion
    }

	#endregion

	#region PagePendingContainer

	/// <summary>
	/// IsReference = true makes DataContractSerializer write each instance once and refer to it by
	/// id elsewhere, which preserves shared and cyclic references. All four hooks only call the
	/// Entity versions.
	/// </summary>
	[DataContract(Name = "PagePendingContainer", Namespace = "JaldeMex.ProcessExpert.Vjc.Project", IsReference = true)]
	public class PagePendingContainer : Entity
	{
		#region Public/Protected/Internal Methods

		#region Entity Members Overridings

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion

		#endregion
	}

	#endregion

	#region PageStyleSetting

	/// <summary>
	/// Project item describing one page style. Three of its four properties raise PropertyChanged
	/// on change, while CanDelete is set silently.
	/// </summary>
	[DataContract(Name = "PageStyleSetting", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public class PageStyleSetting : ProjectItem, IIdentifiable
	{

		#region Private Fields

		private String _pagestyleidentifier;

		private Boolean _isdefault;

		private Boolean _candelete;

		private String _pagefilename;

		#endregion

		#region Public/Protected/Internal Properties

		[DataMember(Name = "PageStyleIdentifier")]
		public String PageStyleIdentifier
		{
			get { return _pagestyleidentifier; }
			internal set
			{
				// String inequality compares by value, so assigning equal text from another
				// instance raises nothing. Going from null to an empty string does count as a
				// change and raises the event.
				if (_pagestyleidentifier != value)
				{
					_pagestyleidentifier = value;
					OnPropertyChanged(new PropertyChangedEventArgs("PageStyleIdentifier"));
				}
			}
		}

		[DataMember(Name = "IsDefault")]
		public Boolean IsDefault
		{
			get { return _isdefault; }
			internal set
			{
				if (_isdefault != value)
				{
					_isdefault = value;
					OnPropertyChanged(new PropertyChangedEventArgs("IsDefault"));
				}
			}
		}

		[DataMember(Name = "CanDelete")]
		public Boolean CanDelete
		{
			get { return _candelete; }
			// This setter has no equality check and no event, so Reload changes CanDelete without
			// notifying listeners.
			internal set { _candelete = value; }
		}

		[DataMember(Name = "PageFileName")]
		public String PageFileName
		{
			get { return _pagefilename; }
			internal set
			{
				if (_pagefilename != value)
				{
					_pagefilename = value;
					OnPropertyChanged(new PropertyChangedEventArgs("PageFileName"));
				}
			}
		}

		#endregion

		#region Public/Protected/Internal Methods

		#region Entity Members Overridings

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		/// <summary>
		/// The fields are copied in a fixed order after the base reload. Only properties whose
		/// values differ raise events, and CanDelete never does.
		/// </summary>
		public override void Reload(object newValue)
		{
			base.Reload(newValue);
			PageStyleSetting typedNewValue = newValue as PageStyleSetting;
			if (typedNewValue != null)
			{
				PageStyleIdentifier = typedNewValue.PageStyleIdentifier;
				IsDefault = typedNewValue.IsDefault;
				CanDelete = typedNewValue.CanDelete;
				PageFileName = typedNewValue.PageFileName;
			}
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion

		#endregion
	}

	#endregion

	#region SupervisionProjectFacet

	/// <summary>
	/// Base facet for DataProjectFacet and GenieProjectFacet. It adds nothing to ProjectFacet, and
	/// each hook passes straight through.
	/// </summary>
	[DataContract(Name = "SupervisionProjectFacet", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public class SupervisionProjectFacet : ProjectFacet, IIdentifiable
	{
		#region Public/Protected/Internal Methods

		#region Entity Members Overridings

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion

		#endregion
	}

	#endregion

	#region VjcProject

	/// <summary>
	/// Root of the model. It owns six reference collections and no single references, so
	/// UpdateOneToOneRelationship has nothing of its own to resolve.
	/// </summary>
	[DataContract(Name = "VjcProject", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public class VjcProject : SupervisionProject, IIdentifiable, IProgressable
	{

		#region Private Fields

		/// <summary>
		/// The collection fields are serialized through their properties. The hooks below
		/// dereference all six, so each must be set before those hooks run.
		/// </summary>
		private References<JaldeMex.ProcessExpert.Repository.LocalContent> _userfiles;

		private References<JaldeMex.ProcessExpert.Repository.LocalContent> _localincludes;

		private References<JaldeMex.ProcessExpert.Repository.ContentReference> _globalincludes;

		private References<Page> _pages;

		private References<Cluster> _clusters;

		private References<PageStyleSetting> _pagestylesettings;

		#endregion

		#region Public/Protected/Internal Properties

		[DataMember(Name = "UserFiles")]
		public References<JaldeMex.ProcessExpert.Repository.LocalContent> UserFiles
		{
			get { return _userfiles; }
			internal set
			{
				// Replacing the collection object raises "UserFiles" only when the new object
				// differs under !=. Reload does not use this path; it merges contents in place
				// instead.
				if (_userfiles != value)
				{
					_userfiles = value;
					OnPropertyChanged(new PropertyChangedEventArgs("UserFiles"));
				}
			}
		}

		[DataMember(Name = "LocalIncludes")]
		public References<JaldeMex.ProcessExpert.Repository.LocalContent> LocalIncludes
		{
			get { return _localincludes; }
			internal set
			{
				if (_localincludes != value)
				{
					_localincludes = value;
					OnPropertyChanged(new PropertyChangedEventArgs("LocalIncludes"));
				}
			}
		}

		[DataMember(Name = "GlobalIncludes")]
		public References<JaldeMex.ProcessExpert.Repository.ContentReference> GlobalIncludes
		{
			get { return _globalincludes; }
			internal set
			{
				if (_globalincludes != value)
				{
					_globalincludes = value;
					OnPropertyChanged(new PropertyChangedEventArgs("GlobalIncludes"));
				}
			}
		}

		[DataMember(Name = "Pages")]
		public References<Page> Pages
		{
			get { return _pages; }
			internal set
			{
				if (_pages != value)
				{
					_pages = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Pages"));
				}
			}
		}

		[DataMember(Name = "Clusters")]
		public References<Cluster> Clusters
		{
			get { return _clusters; }
			internal set
			{
				if (_clusters != value)
				{
					_clusters = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Clusters"));
				}
			}
		}

		[DataMember(Name = "PageStyleSettings")]
		public References<PageStyleSetting> PageStyleSettings
		{
			get { return _pagestylesettings; }
			internal set
			{
				if (_pagestylesettings != value)
				{
					_pagestylesettings = value;
					OnPropertyChanged(new PropertyChangedEventArgs("PageStyleSettings"));
				}
			}
		}

		#endregion

		#region Public/Protected/Internal Methods

		#region Entity Members Overridings

		/// <summary>
		/// The base flush runs first, then each collection in declaration order. A null collection
		/// would stop the sequence before the later ones are flushed.
		/// </summary>
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
			UserFiles.FlushEventsQueue();
			LocalIncludes.FlushEventsQueue();
			GlobalIncludes.FlushEventsQueue();
			Pages.FlushEventsQueue();
			Clusters.FlushEventsQueue();
			PageStyleSettings.FlushEventsQueue();
		}

		/// <summary>
		/// Collections are merged in place through ApplyChanges rather than reassigned, so the
		/// collection objects that subscribers hold stay the same and this class raises no
		/// collection property events here.
		/// </summary>
		public override void Reload(object newValue)
		{
			base.Reload(newValue);
			VjcProject typedNewValue = newValue as VjcProject;
			if (typedNewValue != null)
			{
				UserFiles.ApplyChanges(typedNewValue.UserFiles);
				LocalIncludes.ApplyChanges(typedNewValue.LocalIncludes);
				GlobalIncludes.ApplyChanges(typedNewValue.GlobalIncludes);
				Pages.ApplyChanges(typedNewValue.Pages);
				Clusters.ApplyChanges(typedNewValue.Clusters);
				PageStyleSettings.ApplyChanges(typedNewValue.PageStyleSettings);
			}
		}

		/// <summary>
		/// References are cleared in every collection before the base delete runs, which is the
		/// reverse of the base-first order that Flush and Reload use.
		/// </summary>
		public override void OnDelete()
		{
			UserFiles.ClearReferences();
			LocalIncludes.ClearReferences();
			GlobalIncludes.ClearReferences();
			Pages.ClearReferences();
			Clusters.ClearReferences();
			PageStyleSettings.ClearReferences();
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion

		#endregion
	}

	#endregion

	#region DataProjectFacet

	/// <summary>
	/// Facet variant deriving from SupervisionProjectFacet. It adds no state, and its hooks only
	/// delegate.
	/// </summary>
	[DataContract(Name = "DataProjectFacet", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public class DataProjectFacet : SupervisionProjectFacet, IIdentifiable
	{
		#region Public/Protected/Internal Methods

		#region Entity Members Overridings

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion

		#endregion
	}

	#endregion

	#region GenieProjectFacet

	/// <summary>
	/// Second facet variant deriving from SupervisionProjectFacet. Like DataProjectFacet, it only
	/// delegates.
	/// </summary>
	[DataContract(Name = "GenieProjectFacet", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public class GenieProjectFacet : SupervisionProjectFacet, IIdentifiable
	{
		#region Public/Protected/Internal Methods

		#region Entity Members Overridings

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion

		#endregion
	}

	#endregion

	#region Pages

	/// <summary>
	/// Transient object bound to a VjcProject through TransientBase, carrying only a settable,
	/// overridable Identifier. It is a separate type from the VjcProject.Pages property, which is a
	/// collection of Page.
	/// </summary>
	[DataContract(Name = "Pages", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public class Pages : TransientBase<VjcProject>, ITransientObject, IIdentifiable
	{

		#region Private Fields

		private String _identifier;

		#endregion

		#region Public/Protected/Internal Properties

		[DataMember(Name = "Identifier")]
		public virtual String Identifier
		{
			get { return _identifier; }
			set { _identifier = value; }
		}

		#endregion
	}

	#endregion

	#region VjcExecutables

	/// <summary>
	/// Adds no members. It gives Executables a data contract name in this namespace and marks it as
	/// transient.
	/// </summary>
	[DataContract(Name = "VjcExecutables", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public class VjcExecutables : Executables, ITransientObject
	{
	}

	#endregion

	#region AlarmServer

	/// <summary>
	/// Service with a mode, a database port and a memory flag on top of the parent and ports
	/// inherited from VjcService.
	/// </summary>
	[DataContract(Name = "AlarmServer", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public class AlarmServer : VjcService, IIdentifiable
	{

		#region Private Fields

		private Mode _mode;

		private Int32 _databaseport;

		private Boolean _extendedmemory;

		#endregion

		#region Public/Protected/Internal Properties

		[DataMember(Name = "Mode")]
		public Mode Mode
		{
			get { return _mode; }
			internal set
			{
				if (_mode != value)
				{
					_mode = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Mode"));
				}
			}
		}

		[DataMember(Name = "DatabasePort")]
		public Int32 DatabasePort
		{
			get { return _databaseport; }
			internal set
			{
				if (_databaseport != value)
				{
					_databaseport = value;
					OnPropertyChanged(new PropertyChangedEventArgs("DatabasePort"));
				}
			}
		}

		[DataMember(Name = "ExtendedMemory")]
		public Boolean ExtendedMemory
		{
			get { return _extendedmemory; }
			internal set
			{
				if (_extendedmemory != value)
				{
					_extendedmemory = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ExtendedMemory"));
				}
			}
		}

		#endregion

		#region Public/Protected/Internal Methods

		#region Entity Members Overridings

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		/// <summary>
		/// The VjcService reload already runs first and copies Parent, Port and LegacyPort. This
		/// override adds the three alarm-specific values, each raising an event only if it differs.
		/// </summary>
		public override void Reload(object newValue)
		{
			base.Reload(newValue);
			AlarmServer typedNewValue = newValue as AlarmServer;
			if (typedNewValue != null)
			{
				Mode = typedNewValue.Mode;
				DatabasePort = typedNewValue.DatabasePort;
				ExtendedMemory = typedNewValue.ExtendedMemory;
			}
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		/// <summary>
		/// Has no single references of its own, so "Parent" is still resolved by VjcService through
		/// this base call.
		/// </summary>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion

		#endregion
	}

	#endregion

	#region Client

	/// <summary>
	/// Service type that adds nothing to VjcService. The inherited Parent, Port and LegacyPort
	/// handling applies unchanged.
	/// </summary>
	[DataContract(Name = "Client", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public class Client : VjcService, IIdentifiable
	{
		#region Public/Protected/Internal Methods

		#region Entity Members Overridings

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion

		#endregion
	}

	#endregion

	#region ClientEvents

	/// <summary>
	/// Concrete event container. It inherits the Cluster parent reference and the silent
	/// IoClusterModified flag, and each hook delegates to VjcRecordContainer.
	/// </summary>
	[DataContract(Name = "ClientEvents", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public class ClientEvents : VjcRecordContainer, IIdentifiable, IProgressable
	{
		#region Public/Protected/Internal Methods

		#region Entity Members Overridings

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion

		#endregion
	}

	#endregion

	#region Cluster

	/// <summary>
	/// Central node under a VjcProject. It holds three collections and three single references
	/// (Parent, ClientEvents and ServerEvents), each resolved through UpdateOneToOneRelationship.
	/// </summary>
	[DataContract(Name = "Cluster", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public class Cluster : VjcRecord, IIdentifiable
	{

		#region Private Fields

		private String _oldclustername;

		[DataMember(Name = "Parent")]
		private Reference<VjcProject> _parent;

		private References<TagContainer> _tags;

		private References<PeService> _services;

		private References<PeService> _ioservices;

		/// <summary>
		/// The two event containers are single references serialized through these private fields.
		/// Their public properties are read-only and return null while the fields are unset.
		/// </summary>
		[DataMember(Name = "ClientEvents")]
		private Reference<ClientEvents> _clientevents;

		[DataMember(Name = "ServerEvents")]
		private Reference<ServerEvents> _serverevents;

		#endregion

		#region Public/Protected/Internal Properties

		[DataMember(Name = "OldClusterName")]
		public String OldClusterName
		{
			get { return _oldclustername; }
			internal set
			{
				if (_oldclustername != value)
				{
					_oldclustername = value;
					OnPropertyChanged(new PropertyChangedEventArgs("OldClusterName"));
				}
			}
		}

		public VjcProject Parent
		{
			get { return _parent == null ? null : _parent.Value; }
		}

		[DataMember(Name = "Tags")]
		public References<TagContainer> Tags
		{
			get { return _tags; }
			internal set
			{
				if (_tags != value)
				{
					_tags = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Tags"));
				}
			}
		}

		[DataMember(Name = "Services")]
		public References<PeService> Services
		{
			get { return _services; }
			internal set
			{
				if (_services != value)
				{
					_services = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Services"));
				}
			}
		}

		[DataMember(Name = "IoServices")]
		public References<PeService> IoServices
		{
			get { return _ioservices; }
			internal set
			{
				if (_ioservices != value)
				{
					_ioservices = value;
					OnPropertyChanged(new PropertyChangedEventArgs("IoServices"));
				}
			}
		}

		public ClientEvents ClientEvents
		{
			get { return _clientevents == null ? null : _clientevents.Value; }
		}

		public ServerEvents ServerEvents
		{
			get { return _serverevents == null ? null : _serverevents.Value; }
		}

		#endregion

		#region Public/Protected/Internal Methods

		#region Entity Members Overridings

		/// <summary>
		/// Only the three collections are flushed here; the single references are left to their own
		/// objects. All three collections must be non-null.
		/// </summary>
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
			Tags.FlushEventsQueue();
			Services.FlushEventsQueue();
			IoServices.FlushEventsQueue();
		}

		/// <summary>
		/// Order is base reload, Parent, the three collection merges, ClientEvents, ServerEvents,
		/// then OldClusterName. The three single-reference steps dereference the incoming object's
		/// fields for their keys, so those references must exist on it.
		/// </summary>
		public override void Reload(object newValue)
		{
			base.Reload(newValue);
			Cluster typedNewValue = newValue as Cluster;
			if (typedNewValue != null)
			{
				UpdateOneToOneRelationship("Parent", typedNewValue._parent.Key);
				Tags.ApplyChanges(typedNewValue.Tags);
				Services.ApplyChanges(typedNewValue.Services);
				IoServices.ApplyChanges(typedNewValue.IoServices);
				UpdateOneToOneRelationship("ClientEvents", typedNewValue._clientevents.Key);
				UpdateOneToOneRelationship("ServerEvents", typedNewValue._serverevents.Key);
				OldClusterName = typedNewValue.OldClusterName;
			}
		}

		/// <summary>
		/// Clears the three collections before the base delete. The parent and event-container
		/// references are not cleared by this override.
		/// </summary>
		public override void OnDelete()
		{
			Tags.ClearReferences();
			Services.ClearReferences();
			IoServices.ClearReferences();
			base.OnDelete();
		}

		/// <summary>
		/// Checks "Parent", "ClientEvents" and "ServerEvents" in turn, ignoring case, and each
		/// match returns early. For example, "serverevents" updates _serverevents and, on a change,
		/// raises an event named "serverevents"; any other name goes to VjcRecord.
		/// </summary>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId) 
		{
			if (String.Compare(relationship, "Parent", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (_parent.Update(relatedObjectId))
				{
					OnPropertyChanged(new PropertyChangedEventArgs(relationship));
				}
				return;
			}
			if (String.Compare(relationship, "ClientEvents", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (_clientevents.Update(relatedObjectId))
				{
					OnPropertyChanged(new PropertyChangedEventArgs(relationship));
				}
				return;
			}
			if (String.Compare(relationship, "ServerEvents", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (_serverevents.Update(relatedObjectId))
				{
					OnPropertyChanged(new PropertyChangedEventArgs(relationship));
				}
				return;
			}
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion

		#endregion
	}

	#endregion

	#region Tags

	/// <summary>
	/// Transient object bound to a Cluster that carries only an Identifier, with no change
	/// notification.
	/// </summary>
	[DataContract(Name = "Tags", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public class Tags : TransientBase<Cluster>, ITransientObject, IIdentifiable
	{

		#region Private Fields

		private String _identifier;

		#endregion
		
		#region Public/Protected/Internal Properties

		[DataMember(Name = "Identifier")]
		public virtual String Identifier
		{
			get { return _identifier; }
			set { _identifier = value; }
		}

		#endregion
	}

	#endregion

	#region VjcServices

	/// <summary>
	/// Same shape as Tags: a transient object bound to a Cluster that holds one plain Identifier.
	/// </summary>
	[DataContract(Name = "VjcServices", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public class VjcServices : TransientBase<Cluster>, ITransientObject, IIdentifiable
	{

		#region Private Fields

		private String _identifier;

		#endregion
		
		#region Public/Protected/Internal Properties

		[DataMember(Name = "Identifier")]
		public virtual String Identifier
		{
			get { return _identifier; }
			set { _identifier = value; }
		}

		#endregion
	}

	#endregion

	#region CommunicationBoard

	/// <summary>
	/// Record that holds a protocol name, an integer address and a collection of ports, with the
	/// usual base-first flush and reload.
	/// </summary>
	[DataContract(Name = "CommunicationBoard", Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
	public class CommunicationBoard : VjcRecord, IIdentifiable
	{

		#region Private Fields

		private String _protocoltype;

		private Int32 _address;

		private References<CommunicationPort> _communicationports;

		#endregion

		#region Public/Protected/Internal Properties

		[DataMember(Name = "ProtocolType")]
		public String ProtocolType
		{
			get { return _protocoltype; }
			internal set
			{
				if (_protocoltype != value)
				{
					_protocoltype = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ProtocolType"));
				}
			}
		}

		[DataMember(Name = "Address")]
		public Int32 Address
		{
			get { return _address; }
			internal set
			{
				if (_address != value)
				{
					_address = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Address"));
				}
			}
		}

		[DataMember(Name = "CommunicationPorts")]
		public References<CommunicationPort> CommunicationPorts
		{
			get { return _communicationports; }
			internal set
			{
				if (_communicationports != value)
				{
					_communicationports = value;
					OnPropertyChanged(new PropertyChangedEventArgs("CommunicationPorts"));
				}
			}
		}

		#endregion

		#region Public/Protected/Internal Methods

		#region Entity Members Overridings

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
			CommunicationPorts.FlushEventsQueue();
		}

		/// <summary>
		/// Scalars are copied through change-checked setters, while the port collection is merged
		/// in place with ApplyChanges rather than replaced.
		/// </summary>
		public override void Reload(object newValue)
		{
			base.Reload(newValue);
			CommunicationBoard typedNewValue = newValue as CommunicationBoard;
			if (typedNewValue != null)
			{
				ProtocolType = typedNewValue.ProtocolType;
				Address = typedNewValue.Address;
				CommunicationPorts.ApplyChanges(typedNewValue.CommunicationPorts);
			}
		}

		/// <summary>
		/// The port references are cleared before the VjcRecord delete runs, the same order
		/// VjcProject and Cluster use.
		/// </summary>
		public override void OnDelete()
		{
			CommunicationPorts.ClearReferences();
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}

		#endregion

		#endregion
	}

	#endregion
}
