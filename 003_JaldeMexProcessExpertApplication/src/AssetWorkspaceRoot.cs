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
	/// Represents the root of asset workspace.
	/// </summary>
	[DataContract(Name="AssetWorkspaceRoot", Namespace="JaldeMex.ProcessExpert.Application")]
	public class AssetWorkspaceRoot : BaseEntity, IPastable
	{
		/// <summary>
		/// Gets and sets the assetworkspaces.
		/// </summary>
		[DataMember(Name="AssetWorkSpaces", EmitDefaultValue=true)]
		public References<AssetWorkSpace> AssetWorkSpaces
        {
            get
            {
                return this._assetworkspaces;
            }
            internal set
            {
                if (!Object.ReferenceEquals(this._assetworkspaces, value))
                {
                    this._assetworkspaces = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("AssetWorkSpaces"));
                }
            }
        }
        private JaldeMex.ProcessExpert.Data.References<JaldeMex.ProcessExpert.Application.AssetWorkSpace> _assetworkspaces;

		/// <summary>
		/// Flushes any service events currently in the queue.
		/// </summary>
		/// <remarks>
		/// Flushes any service events currently in the queue.
		/// </remarks>
		public override void FlushEventsQueue()
		{
			// The root flushes first, then its workspaces. AssetWorkSpaces must be non-null.
			base.FlushEventsQueue();
			this.AssetWorkSpaces.FlushEventsQueue();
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
			base.Reload(newValue);
			AssetWorkspaceRoot newassetworkspaceroot = newValue as AssetWorkspaceRoot;
			if (newassetworkspaceroot != null)
			{
				// The workspace collection is merged in place and is not reassigned, so the
				// AssetWorkSpaces setter and its change event are not triggered.
				this.AssetWorkSpaces.ApplyChanges(newassetworkspaceroot.AssetWorkSpaces);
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
			// Workspace references are released before the base delete. Reversing this order would
			// run the base delete while the references are still held.
			this.AssetWorkSpaces.ClearReferences();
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
