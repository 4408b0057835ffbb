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
	/// Represents the user settings.
	/// </summary>
	[DataContract(Name="UserSettings", Namespace="JaldeMex.ProcessExpert.Application")]
	public class UserSettings : Entity
	{
		/// <summary>
		/// Gets and sets the physicallevels.
		/// </summary>
		[DataMember(Name="PhysicalLevels", EmitDefaultValue=true)]
		public References<PhysicalLevel> PhysicalLevels
        {
            get
            {
                return this._physicallevels;
            }
            internal set
            {
                // The comparison is by reference, so assigning a new collection always notifies,
                // even if its contents are the same.
                if (!Object.ReferenceEquals(this._physicallevels, value))
                {
                    this._physicallevels = value;
                    OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("PhysicalLevels"));
                }
            }
        }
        private JaldeMex.ProcessExpert.Data.References<JaldeMex.ProcessExpert.Application.PhysicalLevel> _physicallevels;

		/// <summary>
		/// Flushes any service events currently in the queue.
		/// </summary>
		/// <remarks>
		/// Flushes any service events currently in the queue.
		/// </remarks>
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
			// PhysicalLevels must be non-null, or this flush throws NullReferenceException.
			this.PhysicalLevels.FlushEventsQueue();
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
			UserSettings newusersettings = newValue as UserSettings;
			if (newusersettings != null)
			{
				// The physical levels are merged in place. A newValue that is null or not
				// UserSettings reloads only the base state.
				this.PhysicalLevels.ApplyChanges(newusersettings.PhysicalLevels);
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
			// Level references are released before the base delete runs.
			this.PhysicalLevels.ClearReferences();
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
