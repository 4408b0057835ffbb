using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Security;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Topology
{
	/// <summary>
	///     Layer class to be derived by each layer which provides undo/redo feasibility as well as auditing capability.
	/// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Topology")]
	public abstract class BaseEntity : Entity, ITopologyEntity, INotificationInfoProvider
	{
		/// <summary>
		/// The identifier is indexed in storage, so lookups by name go through this field.
		/// </summary>
		[Persistent(Indexed = true)]
		private string identifier;

		[Persistent]
		private string description;

		[Persistent]
		private bool isLocked;

		[Persistent(Indexed = true)]
		[Trigger(TriggerOrder.Before, "OnIdentifierChanging")]
		[Trigger(TriggerOrder.After, "OnIdentifierChanged")]
		public string Identifier {
			get { return identifier; }
			set {
				// Assigning an equal value is a no-op: no hooks run and no modification is
				// recorded for undo/redo or audit.
				if(identifier != value)
				{
					// The changing hook runs before the field is written. If an override throws
					// (DeviceIoRootEntity validates here), the identifier stays unchanged and
					// nothing is recorded.
					OnIdentifierChanging("Identifier", value);

					// The old value is captured so OnModified can record both old and new values,
					// and the changed hook can receive the old one.
					string _previousValue_ = identifier;
					identifier = value;

					OnModified("Identifier", value, _previousValue_);

					// The changed hook runs last, after the modification has been recorded.
					OnIdentifierChanged("Identifier", _previousValue_);
				}
			}
		}

		/// <summary>
		/// Get string of fullpath for use in the audit to distinguish elements of the same name
		/// </summary>
		public virtual string FullPath {
			get { return string.Empty; }
		}

		[Persistent]
		[Trigger(TriggerOrder.Before, "OnDescriptionChanging")]
		[Trigger(TriggerOrder.After, "OnDescriptionChanged")]
		public string Description {
			get { return description; }
			set {
				// Same ordering as Identifier: changing hook, write, record, then changed hook.
				if(description != value)
				{
					OnDescriptionChanging("Description", value);

					string _previousValue_ = description;
					description = value;

					OnModified("Description", value, _previousValue_);

					OnDescriptionChanged("Description", _previousValue_);
				}
			}
		}

		/// <summary>
		/// Confirm if lock is enough to allow the creation/deletion/move of an item 
		/// or if the parent item has to be locked.
		/// Derived classes should override it if lock of parent is required.
		/// </summary>
		public virtual bool CanRelease(string frameId)
		{
			return true;
		}

		[Persistent]
		public bool IsLocked {
			get { return isLocked; }
			set {
				if (isLocked != value)
				{
					bool _previousValue_ = isLocked;
					isLocked = value;

					// Unlike Identifier and Description, no changing or changed hooks run for
					// IsLocked.
					OnModified("IsLocked", value, _previousValue_, false);
				}
			}
		}

		/// <summary>
		/// gets, sets whether the locked status should be shown or be hidden
		/// </summary>
		[DataMember, NotifyChange]
		public bool ShowLock
		{
			get
			{
				// The value is computed from the current exclusive write lock, not stored. The
				// setter ignores assignments, so serializers and bindings cannot change it. A
				// client's copy (no execution context) has no locks to look at.
				return FoundationEssentials.Services.SvcExecutionContext.Current != null && this.IsWriteLockedExclusively();
			}
			set
			{
				//Do Nothing.
			}
		}

		/// <summary>
		/// Should be virtual and overridden by derivates
		/// </summary>
		/// <param name="propName"></param>
		/// <param name="value"></param>
		protected virtual void OnIdentifierChanging(string propName, string value)
		{
			// Empty implementation.
		}

		/// <summary>
		/// Should be virtual and overridden by derivates
		/// </summary>
		/// <param name="propName"></param>
		/// <param name="oldValue"></param>
		protected virtual void OnIdentifierChanged(string propName, string oldValue)
		{
			// Empty implementation.
		}

		/// <summary>
		/// Should be virtual and overridden by derivates
		/// </summary>
		/// <param name="propName"></param>
		/// <param name="value"></param>
		protected virtual void OnDescriptionChanging(string propName, string value)
		{
			// Empty implementation.
		}

		/// <summary>
		/// Should be virtual and overridden by derivates
		/// </summary>
		/// <param name="propName"></param>
		/// <param name="oldValue"></param>
		protected virtual void OnDescriptionChanged(string propName, string oldValue)
		{
			// Empty implementation.
		}

		public virtual string EntityType
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets the Entity which will be used in notification.
		/// </summary>
		public virtual string NotificationEntity
		{
			get; private set;
		}

		/// <summary>
		/// Gets the DisplayName of the Entity which will be used in notification.
		/// </summary>
		public virtual string NotificationEntityDisplayName
		{
			get { return string.Empty; }
		}

		public virtual void LockHierarchyForModification()
		{
			// Empty implementation.
		}

		/// <summary>
		/// This exposes the private field under the contract name "Identifier". The empty setter
		/// means data-contract deserialization never writes the field back.
		/// </summary>
		[DataMember(Name = "Identifier")]
		private string Identifierk__BackingProperty
		{
			get { return this.identifier; }
			set { }
		}

		/// <summary>
		/// This exposes Description under its contract name. The empty setter means deserialization
		/// leaves the field untouched.
		/// </summary>
		[DataMember(Name = "Description")]
		private string Descriptionk__BackingProperty
		{
			get { return this.description; }
			set { }
		}

		/// <summary>
		/// Reads state of the current instance from the specified reader instance.
		/// </summary>
		/// <param name="reader">A <strong>reader</strong> which provides the data to read from.></param>
		public override void Read(IReader reader)
		{
			base.Read(reader);

			// Identifier is read as an attribute because Write stores it as one; both sides must
			// change together.
			string name = reader.ReadAttribute<string>(NameOf(() => Identifier));

			if(!string.IsNullOrWhiteSpace(name))
			{
				// The reader may map a stored name to a replacement. The replacement is used only
				// when it is non-blank; otherwise the stored name is kept. A blank stored name is
				// assigned as is.
				string newName = reader.GetValue<string>(name);

				if (!string.IsNullOrWhiteSpace(newName))
					name = newName;
			}

			// This assigns through the property, so the changing and changed hooks and OnModified
			// run during Read.
			this.Identifier = name;

			this.Description = reader.Read<string>(NameOf(() => Description));
		}

		/// <summary>
		/// Writes state of the current entity instance to the specified writer instance.
		/// </summary>
		/// <param name="writer">A <strong>writer</strong> that provides a possibility to write the current state.</param>
		public override void Write(IWriter writer)
		{
			base.Write(writer);

			// The attribute-versus-element form must match Read.
			writer.WriteAttribute(NameOf(() => Identifier), this.Identifier);
			writer.Write(NameOf(() => Description), this.Description);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BaseEntity"/> class.
		/// </summary>
		protected BaseEntity()
		{
		}
	}
}
