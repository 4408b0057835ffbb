/*
 * Adds four serialized fields on top of Entity. Each internal setter stores a new value and raises
 * PropertyChanged only when the value differs, so assigning an identical value raises nothing.
 * Reload lets Entity reload first and then copies the four fields from another BaseEntity. The
 * remaining overrides forward straight to Entity.
 */
using System.ComponentModel;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Instantiation
{
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
	public abstract class BaseEntity : Entity, IIdentifiable
	{
		private string _description;
		private bool _isLocked;
		private bool _showLock;
		private string _identifier;

		[DataMember]
		public string Description
		{
			get
			{
				return _description;
			}
			internal set
			{
				// String inequality compares by value, so assigning an equal string held in a
				// different object raises no event.
				if (_description != value)
				{
					_description = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Description"));
				}
			}
		}

		[DataMember]
		public string Identifier
		{
			get
			{
				return _identifier;
			}
			internal set
			{
				if (_identifier != value)
				{
					_identifier = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("Identifier"));
				}
			}
		}

		[DataMember]
		public virtual bool IsLocked
		{
			get
			{
				return _isLocked;
			}
			internal set
			{
				if (_isLocked != value)
				{
					_isLocked = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("IsLocked"));
				}
			}
		}

		[DataMember]
		public virtual bool ShowLock
		{
			get
			{
				return _showLock;
			}
			internal set
			{
				if (_showLock != value)
				{
					_showLock = value;
					this.OnPropertyChanged(new PropertyChangedEventArgs("ShowLock"));
				}
			}
		}

		public override void FlushEventsQueue()
		{
			base.FlushEventsQueue();
		}

		public override void Reload(object newValue)
		{
			base.Reload(newValue);
			
			// A newValue that is not a BaseEntity, including null, still reaches base.Reload but
			// leaves these four fields unchanged.
			var baseEntity = newValue as BaseEntity;
			if (baseEntity != null)
			{
				// Copying through the setters means only the fields whose values actually differ
				// raise PropertyChanged.
				this.Description = baseEntity.Description;
				this.IsLocked = baseEntity.IsLocked;
				this.ShowLock = baseEntity.ShowLock;
				this.Identifier = baseEntity.Identifier;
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
	} // class BaseEntity
} // namespace JaldeMex.ProcessExpert.Instantiation
