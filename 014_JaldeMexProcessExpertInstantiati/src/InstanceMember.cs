/*
 * Gives instance members their owning Instance, held both as a keyed reference and as a directly
 * carried Instance object. It also adds a parent-enabled flag, a parent path and an order. Reload
 * copies these from another InstanceMember and re-points the keyed reference through
 * UpdateOneToOneRelationship, so a PropertyChanged named Instance fires only when Update reports a
 * change.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Instantiation
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
	public abstract class InstanceMember : BaseEntity
	{
		private bool _isParentEnabled;
		private string _parentPath;
		private int _order;
		/// <summary>
		/// Separate from _instance; the Instance property reads only the keyed reference.
		/// </summary>
		private Instance _eagerInstance;

		[DataMember(Name = "Instance")]
		private Reference<Instance> _instance;

		[DataMember]
		public bool IsParentEnabled
		{
			get
			{
				return _isParentEnabled;
			}
			internal set
			{
				if (_isParentEnabled != value)
				{
					_isParentEnabled = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("IsParentEnabled"));
				}
			}
		}

		[DataMember]
		public string ParentPath
		{
			get
			{
				return _parentPath;
			}
			internal set
			{
				if (_parentPath != value)
				{
					_parentPath = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ParentPath"));
				}
			}
		}

		[DataMember]
		public int Order
		{
			get
			{
				return _order;
			}
			internal set
			{
				if (_order != value)
				{
					_order = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Order"));
				}
			}
		}

		[DataMember]
		public Instance Instancek__EagerBackingProperty
		{
			get
			{
				return _eagerInstance;
			}
			internal set
			{
				// Assigns without an equality check or PropertyChanged, unlike the other setters.
				_eagerInstance = value;
			}
		}

		public Instance Instance
		{
			get
			{
				// Returns null when no reference exists; otherwise it returns the reference's
				// Value.
				return _instance != null ? _instance.Value : null;
			}
		}

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			// Call the base Reload
			base.Reload(newValue);

			// Set the properties for this instance
			var instanceMember = newValue as InstanceMember;
			if (instanceMember != null)
			{
				this.IsParentEnabled = instanceMember.IsParentEnabled;
				this.ParentPath = instanceMember.ParentPath;
				// Reads the source's key directly, so the source must carry an Instance reference.
				// Any event comes from the relationship path, not from a setter.
				this.UpdateOneToOneRelationship("Instance", instanceMember._instance.Key);
				this.Order = instanceMember.Order;
				this.Instancek__EagerBackingProperty = instanceMember.Instancek__EagerBackingProperty;
			}
		}

		public override void OnDelete()
		{
			base.OnDelete();
		}

		public override void UpdateOneToOneRelationship(string relationship, long relatedObjectId)
		{
			// Ordinal, case-insensitive: "instance" matches and raises PropertyChanged("instance")
			// with the caller's spelling, while any other name goes to the base.
			if (string.Compare(relationship, "Instance", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if(this._instance.Update(relatedObjectId))
				{
					this.OnPropertyChanged(new PropertyChangedEventArgs(relationship));
				}
			}
			else
			{
				base.UpdateOneToOneRelationship(relationship, relatedObjectId);
			}
		}
	} // class InstanceMember
} // namespace JaldeMex.ProcessExpert.Instantiation
