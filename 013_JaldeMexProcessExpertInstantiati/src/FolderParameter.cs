/*
 * Represents a named string parameter that belongs to a folder. Edits arrive through Update, which
 * locks the entity, sends an update notification, reports audit progress and then routes by
 * attribute name to Description, Value or Identifier. Each routed change also sends a
 * property-change notification. A new identifier is checked in OnIdentifierChanging: it must be
 * non-empty, valid and unique within the parent. Read and Write keep Identifier, Description and
 * Value under the same fixed labels, so the two must stay in step.
 */
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Instantiation
{
	[Persistible]
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation")]
	public class FolderParameter : BaseEntity, IUpdatable, IDeletable<FolderParameter>
	{
		/// <summary>
		/// These labels are the keys for Read and Write, and also the Expression values that Update
		/// switches on. Renaming one changes both the stored key and the accepted update name.
		/// </summary>
		private const string IdentifierLabel = "Identifier";
	    private const string ValueLabel = "Value";
		private const string	 DescriptionLabel = "Description";
		[Persistent]
		private string m_Value;
		[Persistent]
		private IFolder m_Parent;

		public FolderParameter(	string identifier )
		{
            Identifier = identifier ;
		}
		
        
		[Persistent]
		[DataMember]
		public string Value
		{
			get { return m_Value; }
			set
			{
				// OnModified runs only when the string really differs, so assigning the same value
				// records no change.
				if (m_Value != value)
				{
					var oldValue = m_Value;
					m_Value = value;
					OnModified(FolderParameter.ValueLabel, value, oldValue, updatingDerivedProperty:true);
				}
			}
		}

		[Persistent]
		public IFolder Parent
		{
			get { return m_Parent; }
			set
			{
				// IFolder is an interface, so this is a reference comparison; re-assigning the
				// same folder object is a no-op.
				if (m_Parent != value)
				{
					IFolder oldValue = m_Parent;
					m_Parent = value;
					OnModified("Parent", value, oldValue);
				}
			}
		}

		/// <summary>
		/// Never refuses an update; the reason is always empty.
		/// </summary>
		public bool CanUpdate( UpdateArgs args,out string reasonNotUpdate)
		{
			
			reasonNotUpdate = string.Empty;
			return true;
		}

	public void Update(UpdateArgs args)
	{
		// The lock is taken before any notification or assignment, so the whole edit runs under
		// it.
		this.LockForModification(Identifier);
        var value = args.NewValue.ToString() ;
		// Requires Parent to be a Folder. For example, path "Root\Sub" and identifier "P1" give
		// "Root\Sub\P1".
		var solverItemLabel = ((Folder)Parent).FullPath + "\\" + Identifier;
		// The key always comes out as "Update FolderParameter".
		var notificationKey = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "FolderParameter");
		NotificationHelper.SendNotification("Update", solverItemLabel, notificationKey, "Folder");		
        SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
		
		
			
      var  actionData = new ActionData {Entity=solverItemLabel, EntityType= "Folder"};
		
		// An Expression that matches none of the labels changes nothing, yet the update
		// notification and both progress reports still happen.
		switch (args.Expression)
		{
			case DescriptionLabel:
	        actionData.Attribute= DescriptionLabel;
            // The old value is read before the assignment so the notification carries both sides.
            // Unlike the identifier case, this notifies even when the value is unchanged.
            actionData.OldValue = Description;
            actionData.NewValue = value;
            NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, Identifier);
            Description = value;
				break;
			case ValueLabel:
            actionData.Attribute= ValueLabel;
            actionData.OldValue = Value;
            actionData.NewValue = value;
            NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, Identifier);
            Value = value;
				break;
			case IdentifierLabel:
            // The identifier is assigned first, so the notification below passes the new
            // Identifier. It is sent only when the name actually changed.
            var oldValue = Identifier;
            Identifier = value;
				if (oldValue != value)
				{
					actionData.Attribute = IdentifierLabel;
					actionData.OldValue = oldValue;
					actionData.NewValue = value;
					NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, Identifier);
				}
		break;
		}
			
		
		SvcExecutionContext.Current.AuditProvider.Progress("Completed");
		
	}

		public string ConfirmationMessage()
		{
			return string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete {0}?", Identifier);
		}

	

		/// <summary>
		/// The parent folder acts as the deletor. With no parent this returns null.
		/// </summary>
		public IDeletor<FolderParameter> GetDeletor()
		{
			return Parent;
		}

		protected override void OnIdentifierChanging(string propName, string value)
		{
			
			// Checks run in order: empty, then format, then uniqueness. Uniqueness is skipped
			// while the parameter has no parent.
			if (string.IsNullOrEmpty(value))
			{
				throw new IdentifierNotValidException(this, "Identifier is empty.");
			}

			string reasonNotValid;
			if (!value.IsValid(true, -1, out reasonNotValid))
			{
				throw new IdentifierNotValidException(this, reasonNotValid);
			}

			if (Parent != null && !Parent.IsParameterIdentifierUnique(this, value))
			{
                    throw new IdentifierNotValidException(this, "Identifier is not unique.");
			
			}
		}

        /// <summary>
        /// Fields are read in the same order and under the same labels that Write uses, and go
        /// through the property setters.
        /// </summary>
        public override void Read(IReader reader)
        {
			base.Read(reader);
            Identifier = reader.Read<string>(FolderParameter.IdentifierLabel);
            Description = reader.Read<string>(FolderParameter.DescriptionLabel);
            Value = reader.Read<string>(ValueLabel);
        }

        public override void Write(IWriter writer)
        {
            base.Write(writer);
            writer.Write(FolderParameter.IdentifierLabel, Identifier);
            writer.Write(FolderParameter.DescriptionLabel, Description);
            writer.Write(ValueLabel, Value);
        }
	}
}
