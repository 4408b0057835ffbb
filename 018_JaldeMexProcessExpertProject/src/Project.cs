/*
 * Abstract root of a project, built as a data-contract ProjectItem. It tracks a progress state, an
 * attributes string, generation and refinement times, four bool options, a collection of PeService
 * references and one-to-one links to a ProjectDomainRoot parent and an AssignedInstancesHolder.
 * Reload first lets ProjectItem and Entity copy their state, then copies the scalars through the
 * setters, re-points both links through UpdateOneToOneRelationship and merges Services through
 * ApplyChanges. FlushEventsQueue and OnDelete cascade into Services, and ControlProject and
 * SupervisionProject inherit all of this unchanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationUtils.Log;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Extension.Validation;
using JaldeMex.ProcessExpert.Extension.Generation;
using JaldeMex.ProcessExpert.BaseLib;

namespace JaldeMex.ProcessExpert.Project
{
	[DataContract(Name = "Project", Namespace = "JaldeMex.ProcessExpert.Project")]
	public abstract class Project : ProjectItem, IIdentifiable, IProgressable 
	{
		
        private string _progressstate;
        [DataMember(Name = "ProgressState")]
        public virtual string ProgressState
        {
            get
            {
                return this._progressstate;
            }
            set
            {
                if (_progressstate != value)
                {
                    this._progressstate = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ProgressState"));
                }
            }
        }

        private string _attributes;
        [DataMember(Name = "Attributes")]
        public string Attributes
        {
            get
            {
                return this._attributes;
            }
            set
            {
                // Attributes is a single opaque string here, and the comparison is ordinal, so any
                // textual difference raises the event.
                if (_attributes != value)
                {
                    this._attributes = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Attributes"));
                }
            }
        }

        private DateTime _lastgenerated;
        [DataMember(Name = "LastGenerated")]
        public DateTime LastGenerated
        {
            get
            {
                return this._lastgenerated;
            }
            set
            {

                // LastGenerated and LastRefined skip the equality check, so every assignment
                // raises PropertyChanged, including an unchanged value copied by Reload.
                this._lastgenerated = value;
				OnPropertyChanged(new PropertyChangedEventArgs("LastGenerated"));
            }
        }

        private DateTime _lastrefined;
        [DataMember(Name = "LastRefined")]
        public DateTime LastRefined
        {
            get
            {
                return this._lastrefined;
            }
            set
            {

                this._lastrefined = value;
				OnPropertyChanged(new PropertyChangedEventArgs("LastRefined"));
            }
        }

        private  bool _autoassignfacets;
        [DataMember(Name = "AutoAssignFacets")]
        public bool AutoAssignFacets
        {
            get
            {
                return this._autoassignfacets;
            }
            set
            {
                if (_autoassignfacets != value)
                {
                    this._autoassignfacets = value;
					OnPropertyChanged(new PropertyChangedEventArgs("AutoAssignFacets"));
                }
            }
        }

        private  bool _autogenerate;
        [DataMember(Name = "AutoGenerate")]
        public bool AutoGenerate
        {
            get
            {
                return this._autogenerate;
            }
            set
            {
                if (_autogenerate != value)
                {
                    this._autogenerate = value;
					OnPropertyChanged(new PropertyChangedEventArgs("AutoGenerate"));
                }
            }
        }

        private  bool _hideassignmentviewer;
        [DataMember(Name = "HideAssignmentViewer")]
        public bool HideAssignmentViewer
        {
            get
            {
                return this._hideassignmentviewer;
            }
            set
            {
                if (_hideassignmentviewer != value)
                {
                    this._hideassignmentviewer = value;
					OnPropertyChanged(new PropertyChangedEventArgs("HideAssignmentViewer"));
                }
            }
        }

        private  bool _compileerrors;
        [DataMember(Name = "CompileErrors")]
        public bool CompileErrors
        {
            get
            {
                return this._compileerrors;
            }
            set
            {
                if (_compileerrors != value)
                {
                    this._compileerrors = value;
					OnPropertyChanged(new PropertyChangedEventArgs("CompileErrors"));
                }
            }
        }
		/// <summary>
		/// The field itself is serialized, and Parent is read-only, so the link changes only
		/// through deserialization or UpdateOneToOneRelationship("Parent", key).
		/// </summary>
		[DataMember(Name = "Parent")] 
		Reference<ProjectDomainRoot> _parent;
		public ProjectDomainRoot Parent
		{
			get 
			{
				// Returns null when no reference object exists, and otherwise the reference's
				// Value.
				if( _parent != null) 
				{
					return _parent.Value;
				}
				else 
				{
					return null;
				}
			}
		}
        private References<PeService> _services;
        [DataMember(Name = "Services")]
        public References<PeService> Services
        {
            get
            {
                return this._services;
            }
            set
            {
                // The comparison is by reference, so assigning another collection object raises
                // the event even if it holds the same items.
                if (this._services != value)
                {
                    this._services = value;
					OnPropertyChanged(new PropertyChangedEventArgs("Services"));
                }
            }
        }
		/// <summary>
		/// This follows the same pattern as Parent: the property is read-only and changes only
		/// through deserialization or UpdateOneToOneRelationship("InstanceHolder", key). Reload,
		/// FlushEventsQueue and OnDelete do not cascade into the holder's own collection.
		/// </summary>
		[DataMember(Name = "InstanceHolder")] 
		Reference<AssignedInstancesHolder> _instanceholder;
		public AssignedInstancesHolder InstanceHolder
		{
			get 
			{
				if( _instanceholder != null) 
				{
					return _instanceholder.Value;
				}
				else 
				{
					return null;
				}
			}
		}
		
		#region Override methods
		public override void FlushEventsQueue()
        {
            base.FlushEventsQueue();
            // Services must be non-null here, and the instance holder is not flushed.
            this.Services.FlushEventsQueue();
        }

        public override void Reload(object newValue)
        {
            base.Reload(newValue);
            Project obj = newValue as Project;
            if (obj != null)
            {
                this.ProgressState = obj.ProgressState;

                // Both obj._parent and obj._instanceholder must be non-null, because their Key is
                // read unconditionally; only the keys are passed, not the related objects.
                this.UpdateOneToOneRelationship("Parent", obj._parent.Key);
                this.Attributes = obj.Attributes;

                this.LastGenerated = obj.LastGenerated;

                this.LastRefined = obj.LastRefined;

                // ApplyChanges merges into the existing collection rather than replacing it, so
                // the Services property keeps the same object and no Services event is raised.
                this.Services.ApplyChanges(obj.Services);
                this.UpdateOneToOneRelationship("InstanceHolder", obj._instanceholder.Key);

                this.AutoAssignFacets = obj.AutoAssignFacets;

                this.AutoGenerate = obj.AutoGenerate;

                this.HideAssignmentViewer = obj.HideAssignmentViewer;

                this.CompileErrors = obj.CompileErrors;

            }
        }

        public override void OnDelete()
        {
            // The Services references are cleared before ProjectItem and Entity run their delete
            // handling, and the Parent and InstanceHolder links are left as they are.
            this.Services.ClearReferences();
            base.OnDelete();
        }

        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // Names are matched ignoring case, and each handled name returns without reaching the
            // base class. Any other name, such as "ParentProject", falls through to ProjectItem.
            if (string.Compare(relationship, "Parent", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // The event is raised under the caller's spelling and only when Update returns
                // true; for example, a true result for "parent" raises an event named "parent",
                // not "Parent".
                if (this._parent.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
                return;
            }
            if (string.Compare(relationship, "InstanceHolder", StringComparison.OrdinalIgnoreCase) == 0)
            {
                if (this._instanceholder.Update(relatedObjectId))
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(relationship));
                }
                return;
            }
            base.UpdateOneToOneRelationship(relationship, relatedObjectId);
        }
		#endregion

	}
}
