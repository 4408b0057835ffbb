/*
 * Models a folder that refers to a parent folder by key and holds collections of parameters,
 * instances and child folders, plus three flat serialized fields. Reload copies a same-typed
 * folder into this one: it updates each collection through ApplyChanges and re-points the parent
 * by key. OnDelete clears the three collections before Entity's own delete logic runs.
 * FlushEventsQueue runs the entity's own flush and then passes the flush down to each collection.
 * Field setters raise PropertyChanged only when the value differs.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.CachingBase;

namespace JaldeMex.ProcessExpert.Instantiation
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
	public abstract class Folder : BaseEntity, IFolder, ICachable
	{
		private bool _hasValidInstance;
		private string _alias;
		private string _area;
		private References<FolderParameter> _parameters;
		private References<Instance> _instances;
		private References<Folder> _folders;

		/// <summary>
		/// Serialized under the name Parent. The public Parent property below only reads through
		/// this field and is not a data member itself.
		/// </summary>
		[DataMember(Name = "Parent")]
		private Reference<Folder> _parent;

		[DataMember]
		public bool HasValidInstance
		{
			get
			{
				return _hasValidInstance;
			}
			internal set
			{
				if (_hasValidInstance != value)
				{
					_hasValidInstance = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("HasValidInstance"));
				}
			}
		}

		[DataMember]
		public string Alias
		{
			get
			{
				return _alias;
			}
			internal set
			{
				if (_alias != value)
				{
					_alias = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Alias"));
				}
			}
		}

		[DataMember]
		public string Area
		{
			get
			{
				return _area;
			}
			internal set
			{
				if (_area != value)
				{
					_area = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Area"));
				}
			}
		}

		[DataMember]
		public virtual References<FolderParameter> Parameters
		{
			get
			{
				return _parameters;
			}
			internal set
			{
				// Collections are compared by reference, so assigning a different collection
				// object with the same items still raises the event.
				if (!object.ReferenceEquals(_parameters, value))
				{
					_parameters = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Parameters"));
				}
			}
		}

		[DataMember]
		public References<Instance> Instances
		{
			get
			{
				return _instances;
			}
			internal set
			{
				if (!object.ReferenceEquals(_instances, value))
				{
					_instances = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Instances"));
				}
			}
		}

		[DataMember]
		public References<Folder> Folders
		{
			get
			{
				return _folders;
			}
			internal set
			{
				if (!object.ReferenceEquals(_folders, value))
				{
					_folders = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Folders"));
				}
			}
		}

		public Folder Parent
		{
			get
			{
				// Returns null when no parent reference was set; otherwise it returns the
				// reference's Value.
				return _parent != null ? _parent.Value : null;
			}
		}

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
			// All three collections are dereferenced without checks, so each must be assigned
			// before a flush.
			this.Parameters.FlushEventsQueue();
			this.Instances.FlushEventsQueue();
			this.Folders.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			// Call the base Reload
			base.Reload(newValue);

			// Set the properties for this instance
			var instance = newValue as Folder;
			if (instance != null)
			{
				// The existing collection objects are kept and updated through ApplyChanges rather
				// than replaced, so the collection setters and their reference checks are not
				// involved here.
				this.Parameters.ApplyChanges(instance.Parameters);
				this.Instances.ApplyChanges(instance.Instances);
				this.Folders.ApplyChanges(instance.Folders);
				// The parent goes through the relationship path, so its event fires only when the
				// key changes. A source without a parent reference leaves the parent untouched.
				if (instance._parent != null)
					this.UpdateOneToOneRelationship("Parent", instance._parent.Key);
				this.HasValidInstance = instance.HasValidInstance;
				this.Alias = instance.Alias;
				this.Area = instance.Area;
			}
		}

		public override void OnDelete()
		{
			// The collections are cleared before base.OnDelete, so the entity's own delete logic
			// runs last.
			this.Parameters.ClearReferences();
			this.Instances.ClearReferences();
			this.Folders.ClearReferences();
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			// Matching is ordinal and case-insensitive, but the event carries the caller's
			// spelling: passing "parent" raises PropertyChanged("parent"), not "Parent".
			if (string.Compare(relationship, "Parent", StringComparison.OrdinalIgnoreCase) == 0)
			{
				// With no parent reference the call is dropped: it neither updates anything nor
				// falls through to the base. The event fires only when Update returns true.
				if(this._parent != null && this._parent.Update(relatedObjectId))
				{
					this.OnPropertyChanged(new PropertyChangedEventArgs(relationship));
				}
			}
			else
			{
				base.UpdateOneToOneRelationship(relationship, relatedObjectId);
			}
		}
	} // class Folder
} // namespace JaldeMex.ProcessExpert.Instantiation
