/*
 * Models an instance that refers to a parent folder and a template by key. It carries an area,
 * five validity flags, five member collections and a folder hierarchy. Setters raise
 * PropertyChanged only on a real change, and collections are compared by reference. Reload copies
 * a same-typed instance field by field, updating collections through ApplyChanges and re-pointing
 * Parent and Template through UpdateOneToOneRelationship, the only path that raises events for
 * those two references. OnDelete clears every collection before the base delete, and
 * FlushEventsQueue forwards to each collection after the entity's own flush.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Instantiation
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
	public abstract class Instance : BaseEntity
	{
		private string _area;
		private bool _isDataValid;
		private bool _isElementRuleValid;
		private bool _isInterfaceElementRuleValid;
		private bool _isInterfaceRuleValid;
		private bool _isValid;
		/// <summary>
		/// Holds a Template object directly, separate from the keyed _template reference. The
		/// Template property reads only the keyed one.
		/// </summary>
		private Template _eagerTemplate;
		private References<InstanceStruct> _exposedElements;
		private References<InstanceInterface> _exposedInterfaces;
		private References<InstanceParameter> _exposedParameters;
		private References<InstanceDocumentLink> _documentLinks;
		private References<InterfaceLink> _interfaceLinks;

		[DataMember(Name = "Parent")]
		private Reference<Folder> _parent;

		/// <summary>
		/// Serialized under the name Template. Only this key-based reference, not _eagerTemplate,
		/// feeds the Template property.
		/// </summary>
		[DataMember(Name = "Template")]
		private Reference<Template> _template;

		/// <summary>
		/// Has no DataMember of its own; it is serialized through the FolderHierarchy property
		/// instead.
		/// </summary>
		private References<Folder> _folderHierarchy;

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
		public bool IsDataValid
		{
			get
			{
				return _isDataValid;
			}
			internal set
			{
				if (_isDataValid != value)
				{
					_isDataValid = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("IsDataValid"));
				}
			}
		}

		[DataMember]
		public bool IsElementRuleValid
		{
			get
			{
				return _isElementRuleValid;
			}
			internal set
			{
				if (_isElementRuleValid != value)
				{
					_isElementRuleValid = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("IsElementRuleValid"));
				}
			}
		}

		[DataMember]
		public bool IsInterfaceElementRuleValid
		{
			get
			{
				return _isInterfaceElementRuleValid;
			}
			internal set
			{
				if (_isInterfaceElementRuleValid != value)
				{
					_isInterfaceElementRuleValid = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("IsInterfaceElementRuleValid"));
				}
			}
		}

		[DataMember]
		public bool IsInterfaceRuleValid
		{
			get
			{
				return _isInterfaceRuleValid;
			}
			internal set
			{
				if (_isInterfaceRuleValid != value)
				{
					_isInterfaceRuleValid = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("IsInterfaceRuleValid"));
				}
			}
		}

		/// <summary>
		/// Each validity flag is stored and copied on its own; nothing in this class derives
		/// IsValid from the other four.
		/// </summary>
		[DataMember]
		public bool IsValid
		{
			get
			{
				return _isValid;
			}
			internal set
			{
				if (_isValid != value)
				{
					_isValid = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("IsValid"));
				}
			}
		}

		[DataMember]
		public Template Templatek__EagerBackingProperty
		{
			get
			{
				return _eagerTemplate;
			}
			// Unlike the other setters, this one raises no PropertyChanged and assigns even when
			// the value is the same.
			internal set
			{
				_eagerTemplate = value;
			}
		}

		[DataMember]
		public References<InstanceStruct> ExposedElements
		{
			get
			{
				return _exposedElements;
			}
			internal set
			{
				// Compared by reference, so a different collection object with equal contents
				// still raises the event.
				if (!object.ReferenceEquals(_exposedElements, value))
				{
					_exposedElements = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ExposedElements"));
				}
			}
		}

		[DataMember]
		public References<InstanceInterface> ExposedInterfaces
		{
			get
			{
				return _exposedInterfaces;
			}
			internal set
			{
				if (!object.ReferenceEquals(_exposedInterfaces, value))
				{
					_exposedInterfaces = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ExposedInterfaces"));
				}
			}
		}

		[DataMember]
		public References<InstanceParameter> ExposedParameters
		{
			get
			{
				return _exposedParameters;
			}
			internal set
			{
				if (!object.ReferenceEquals(_exposedParameters, value))
				{
					_exposedParameters = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ExposedParameters"));
				}
			}
		}

		[DataMember]
		public References<InstanceDocumentLink> DocumentLinks
		{
			get
			{
				return _documentLinks;
			}
			internal set
			{
				if (!object.ReferenceEquals(_documentLinks, value))
				{
					_documentLinks = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("DocumentLinks"));
				}
			}
		}

		[DataMember]
		public References<InterfaceLink> InterfaceLinks
		{
			get
			{
				return _interfaceLinks;
			}
			internal set
			{
				if (!object.ReferenceEquals(_interfaceLinks, value))
				{
					_interfaceLinks = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("InterfaceLinks"));
				}
			}
		}

		public Folder Parent
		{
			get
			{
				// Returns null when no parent reference exists; otherwise it returns the
				// reference's Value.
				return _parent != null ? _parent.Value : null;
			}
		}

		public Template Template
		{
			get
			{
				// Returns null when no template reference exists; otherwise it returns the
				// reference's Value.
				return _template != null ? _template.Value : null;
			}
		}

		[DataMember]
		public References<Folder> FolderHierarchy
		{
			get
			{
				return _folderHierarchy;
			}
			internal set
			{
				if (!object.ReferenceEquals(_folderHierarchy, value))
				{
					_folderHierarchy = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("FolderHierarchy"));
				}
			}
		}

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
			// Every collection is dereferenced directly, so all six must be assigned before
			// flushing.
			this.ExposedElements.FlushEventsQueue();
			this.ExposedInterfaces.FlushEventsQueue();
			this.ExposedParameters.FlushEventsQueue();
			this.DocumentLinks.FlushEventsQueue();
			this.InterfaceLinks.FlushEventsQueue();
			this.FolderHierarchy.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			// Call the base Reload
			base.Reload(newValue);

			// Set the properties for this instance
			var instance = newValue as Instance;
			if (instance != null)
			{
				// These copies run only when newValue is an Instance. The base part still reloads
				// Description, IsLocked, ShowLock and Identifier from any BaseEntity.
				this.Area = instance.Area;
				// Collections are updated in place through ApplyChanges, so their setters and
				// reference checks are bypassed.
				this.ExposedElements.ApplyChanges(instance.ExposedElements);
				this.ExposedInterfaces.ApplyChanges(instance.ExposedInterfaces);
				this.ExposedParameters.ApplyChanges(instance.ExposedParameters);
				this.DocumentLinks.ApplyChanges(instance.DocumentLinks);
				this.InterfaceLinks.ApplyChanges(instance.InterfaceLinks);
				this.IsDataValid = instance.IsDataValid;
				this.IsElementRuleValid = instance.IsElementRuleValid;
				this.IsInterfaceElementRuleValid = instance.IsInterfaceElementRuleValid;
				this.IsInterfaceRuleValid = instance.IsInterfaceRuleValid;
				this.IsValid = instance.IsValid;
				// Both references are refreshed by key through UpdateOneToOneRelationship. A source
				// without a parent reference leaves the parent untouched; _template may not be null.
				if (instance._parent != null)
					this.UpdateOneToOneRelationship("Parent", instance._parent.Key);
				this.UpdateOneToOneRelationship("Template", instance._template.Key);
				this.FolderHierarchy.ApplyChanges(instance.FolderHierarchy);
				// The eager template is assigned directly, so this copy raises no PropertyChanged
				// even when the value changes.
				this.Templatek__EagerBackingProperty = instance.Templatek__EagerBackingProperty;
			}
		}

		public override void OnDelete()
		{
			// All six collections are cleared before base.OnDelete, so the entity's own delete
			// logic runs after them.
			this.ExposedElements.ClearReferences();
			this.ExposedInterfaces.ClearReferences();
			this.ExposedParameters.ClearReferences();
			this.DocumentLinks.ClearReferences();
			this.InterfaceLinks.ClearReferences();
			this.FolderHierarchy.ClearReferences();
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			// Matching ignores case, while the event uses the caller's text: "PARENT" updates the
			// parent and raises PropertyChanged("PARENT").
			if (string.Compare(relationship, "Parent", StringComparison.OrdinalIgnoreCase) == 0)
			{
				// A missing parent reference makes the call a no-op; it does not fall through to
				// the base.
				if(this._parent != null && this._parent.Update(relatedObjectId))
				{
					this.OnPropertyChanged(new PropertyChangedEventArgs(relationship));
				}
			}
			else if (string.Compare(relationship, "Template", StringComparison.OrdinalIgnoreCase) == 0)
			{
				// Here the template reference is used without a null check. The event fires only
				// when Update returns true.
				if(this._template.Update(relatedObjectId))
				{
					this.OnPropertyChanged(new PropertyChangedEventArgs(relationship));
				}
			}
			else
			{
				// Names other than Parent and Template, in any casing, go to the base
				// implementation.
				base.UpdateOneToOneRelationship(relationship, relatedObjectId);
			}
		}
	}	// class Instance
} // namespace JaldeMex.ProcessExpert.Instantiation
