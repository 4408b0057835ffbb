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

using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Application;
namespace JaldeMex.ProcessExpert.Application
{
	/// <summary>
	/// Represents the position of instancelink for parent instance.
	/// </summary>
	[DataContract(Name = "LinkedInstancePosition", Namespace = "JaldeMex.ProcessExpert.Application")]
	public class LinkedInstancePosition : Entity
	{
		/// <summary>
		/// Gets and sets the key of the instance.
		/// </summary>
		[DataMember(Name = "InstanceKey", EmitDefaultValue = true)]
		public long InstanceKey
		{
			get
			{
				return this._instancekey;
			}
			internal set
			{
				// Change notification fires only on an actual change in the key.
				if ((this._instancekey != value))
				{
					this._instancekey = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("InstanceKey"));
				}
			}
		}
		long _instancekey = default(long);

		/// <summary>
		/// Gets and sets the position.
		/// </summary>
		[DataMember(Name = "Position", EmitDefaultValue = true)]
		public Position Position
		{
			get
			{
				return this._position;
			}
			internal set
			{
				// Unlike the other setters here, there is no equality check, so every assignment
				// raises PropertyChanged even when the value is the same.
				this._position = value;
				OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("Position"));
			}
		}
		Position _position = default(Position);

		/// <summary>
		/// Gets and sets the is disabled filtered.
		/// </summary>
		[DataMember(Name = "IsDisabledFiltered", EmitDefaultValue = true)]
		public bool IsDisabledFiltered
		{
			get
			{
				return this._isdisabledfiltered;
			}
			internal set
			{
				if ((this._isdisabledfiltered != value))
				{
					this._isdisabledfiltered = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsDisabledFiltered"));
				}
			}
		}
		bool _isdisabledfiltered = default(bool);

		/// <summary>
		/// Gets and sets the is unlinked filtered.
		/// </summary>
		[DataMember(Name = "IsUnlinkedFiltered", EmitDefaultValue = true)]
		public bool IsUnlinkedFiltered
		{
			get
			{
				return this._isunlinkedfiltered;
			}
			internal set
			{
				if ((this._isunlinkedfiltered != value))
				{
					this._isunlinkedfiltered = value;
					OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("IsUnlinkedFiltered"));
				}
			}
		}
		bool _isunlinkedfiltered = default(bool);

		/// <summary>
		/// Flushes any service events currently in the queue.
		/// </summary>
		/// <remarks>
		/// Flushes any service events currently in the queue.
		/// </remarks>
		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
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
			// The base state is reloaded first. Position is assigned without comparison, so a
			// reload always raises a Position change event.
			base.Reload(newValue);
			LinkedInstancePosition newlinkedinstanceposition = newValue as LinkedInstancePosition;
			// A null or differently typed newValue leaves the position and filter fields
			// unchanged.
			if (newlinkedinstanceposition != null)
			{
				this.InstanceKey = newlinkedinstanceposition.InstanceKey;
				this.Position = newlinkedinstanceposition.Position;
				this.IsDisabledFiltered = newlinkedinstanceposition.IsDisabledFiltered;
				this.IsUnlinkedFiltered = newlinkedinstanceposition.IsUnlinkedFiltered;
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
