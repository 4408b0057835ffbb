/*
 * Abstract project item that is both IIdentifiable and IProgressable. It tracks a generation time,
 * an internal order, a progress state, two facet reference collections and a one-to-one reference
 * to its parent Project. Reload first lets ProjectItem and Entity copy their state, then re-points
 * the parent reference through UpdateOneToOneRelationship and copies the scalar properties through
 * their setters. UpdateOneToOneRelationship handles the ParentProject name itself and forwards
 * every other name to the base class.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Application;

namespace JaldeMex.ProcessExpert.Project
{
	[DataContract(Name = "Container", Namespace = "JaldeMex.ProcessExpert.Project")]
	public abstract class Container : ProjectItem, IIdentifiable, IProgressable 
	{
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

                // There is no equality check here, so every assignment raises PropertyChanged,
                // including when Reload copies an unchanged time.
                this._lastgenerated = value;
				OnPropertyChanged(new PropertyChangedEventArgs("LastGenerated"));
            }
        }

        private int _internalorder;
        [DataMember(Name = "InternalOrder")]
        public int InternalOrder
        {
            get
            {
                return this._internalorder;
            }
            set
            {
                if (_internalorder != value)
                {
                    this._internalorder = value;
					OnPropertyChanged(new PropertyChangedEventArgs("InternalOrder"));
                }
            }
        }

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

        private References<ProjectFacet> _projectfacets;
        [DataMember(Name = "ProjectFacets")]
        public  References<ProjectFacet> ProjectFacets
        {
            get
            {
                return this._projectfacets;
            }
            set
            {
                if (this._projectfacets != value)
                {
                    this._projectfacets = value;
					OnPropertyChanged(new PropertyChangedEventArgs("ProjectFacets"));
                }
            }
        }

        private References<InstanceFacet> _instancefacets;
        [DataMember(Name = "InstanceFacets")]
        public References<InstanceFacet> InstanceFacets
        {
            get
            {
                return this._instancefacets;
            }
            set
            {
                // Unlike ProjectFacets, assigning InstanceFacets raises no PropertyChanged, and
                // neither FlushEventsQueue nor Reload touches this collection.
                this._instancefacets = value;
            }
        }
		/// <summary>
		/// The private field itself is serialized. ParentProject has no setter, so the link changes
		/// only through deserialization or UpdateOneToOneRelationship.
		/// </summary>
		[DataMember(Name = "ParentProject")] 
		Reference<Project> _parentproject;
		public Project ParentProject
		{
			get 
			{
				// Returns null when no reference object exists, and otherwise whatever the
				// reference's Value returns.
				if( _parentproject != null) 
				{
					return _parentproject.Value;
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
            // ProjectFacets must be non-null here, and its flush runs after the base flush.
            this.ProjectFacets.FlushEventsQueue();
        }

        public override void Reload(object newValue)
        {
            base.Reload(newValue);
            Container obj = newValue as Container;
            if (obj != null)
            {
                // Only the incoming key is passed on, and the call dispatches virtually, so a
                // subclass override also sees it; obj._parentproject must be non-null.
                this.UpdateOneToOneRelationship("ParentProject", obj._parentproject.Key);

                this.LastGenerated = obj.LastGenerated;

                this.InternalOrder = obj.InternalOrder;

                this.ProgressState = obj.ProgressState;

            }
        }

        public override void OnDelete()
        {
            base.OnDelete();
        }

        public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
        {
            // Matching ignores case, so "parentproject" also selects this branch, and the raised
            // event carries the caller's spelling, here "parentproject" rather than
            // "ParentProject".
            if (string.Compare(relationship, "ParentProject", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // The event is raised only when Update returns true, and either way the method
                // returns without calling the base class.
                if (this._parentproject.Update(relatedObjectId))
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
