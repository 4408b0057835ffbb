using System;
using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Security;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.ServiceContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.Logging;
using JaldeMex.ProcessExpert.Core.Enums;

using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Instantiation;
namespace JaldeMex.ProcessExpert.Application
{
	/// <summary>
	/// Represents the workspace in application building.
	/// </summary>
	[DataContract(Name="AssetWorkSpace", Namespace="JaldeMex.ProcessExpert.Application")]
	public class AssetWorkSpace : BaseEntity
	{
		/// <summary>
		/// Gets and sets the applicationinstances.
		/// </summary>
		[DataMember(Name="ApplicationInstances", EmitDefaultValue=true)]
		public References<Instance> ApplicationInstances
        {
            get
            {
                return this._applicationinstances;
            }
            internal set
            {
                // The setter compares references, not contents, so assigning a different
                // collection with the same items still raises the change event.
                if (!Object.ReferenceEquals(this._applicationinstances, value))
                {
                    this._applicationinstances = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("ApplicationInstances"));
                }
            }
        }
        private JaldeMex.ProcessExpert.Data.References<JaldeMex.ProcessExpert.Instantiation.Instance> _applicationinstances;

		/// <summary>
		/// Gets and sets the instancepostiondata.
		/// </summary>
		[DataMember(Name="InstancesPostionData", EmitDefaultValue=true)]
		public References<LinkedInstancePosition> InstancesPostionData
        {
            get
            {
                return this._instancespostiondata;
            }
            internal set
            {
                if (!Object.ReferenceEquals(this._instancespostiondata, value))
                {
                    this._instancespostiondata = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("InstancesPostionData"));
                }
            }
        }
        private JaldeMex.ProcessExpert.Data.References<LinkedInstancePosition> _instancespostiondata;

		/// <summary>
		/// Flushes any service events currently in the queue.
		/// </summary>
		/// <remarks>
		/// Flushes any service events currently in the queue.
		/// </remarks>
		public override void FlushEventsQueue()
		{
			// The workspace's own queue is flushed before the queues of both child collections.
			// Both collections must be non-null here, or this throws NullReferenceException.
			base.FlushEventsQueue();
			this.ApplicationInstances.FlushEventsQueue();
			this.InstancesPostionData.FlushEventsQueue();
		}

		/// <summary>
		/// Reloads with newValues.
		/// </summary>
		/// <param name="newValue">The new value to update with.</param>
		/// <remarks>
		/// Reloads with newValues.
		/// </remarks>
		public override void Reload(object newValue)
		{
			// Reloading requires both collections on this object to be non-null. ApplyChanges
			// merges into the existing collections instead of replacing them, so the references
			// held by listeners stay valid.
			base.Reload(newValue);
			AssetWorkSpace newassetworkspace = newValue as AssetWorkSpace;
			// If newValue is not an AssetWorkSpace, only the base state is reloaded.
			if (newassetworkspace != null)
			{
				this.ApplicationInstances.ApplyChanges(newassetworkspace.ApplicationInstances);
				this.InstancesPostionData.ApplyChanges(newassetworkspace.InstancesPostionData);
			}
		}

		/// <summary>
		/// Call only by a service.
		/// </summary>
		/// <remarks>
		/// Call only by a service.
		/// </remarks>
		public override void OnDelete()
		{
			// References are cleared before the base delete runs, so the workspace drops its links
			// to instances and positions before it is deleted itself.
			this.ApplicationInstances.ClearReferences();
			this.InstancesPostionData.ClearReferences();
			base.OnDelete();
		}

		/// <summary>
		/// Updates the one-to-one relationship named 'relationship' with the related object.
		/// </summary>
		/// <param name="relationship">Name of the relationship to update.</param>
		/// <param name="relatedObjectId">Key of the related object with which to create a relationship.</param>
		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
	}
}
