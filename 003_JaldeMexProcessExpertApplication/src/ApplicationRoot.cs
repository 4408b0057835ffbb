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
	/// Represents the the root folder.
	/// </summary>
	[DataContract(Name="ApplicationRoot", Namespace="JaldeMex.ProcessExpert.Application")]
	public class ApplicationRoot : ApplicationFolder, IMultitargetPasteHandler, IUpdateReplaceTemplateHandler
	{
		/// <summary>
		/// Gets the usersettings.
		/// </summary>
		public UserSettings UserSettings
		{
			get
			{
				// Returns null when the reference field itself is null.
				return this._usersettings == null ? null : this._usersettings.Value;
			}
		}
		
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
			// The folder state, including GraphicalLocation, is reloaded first. After that only
			// the UserSettings key is synced. Both _usersettings fields must be non-null.
			base.Reload(newValue);
			ApplicationRoot newapplicationroot = newValue as ApplicationRoot;
			if (newapplicationroot != null)
			{
				this.UpdateOneToOneRelationship("UserSettings", newapplicationroot._usersettings.Key);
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
			// The name match is case-insensitive. Any other name falls through to
			// ApplicationFolder.
			if (String.Compare(relationship, "UserSettings", StringComparison.OrdinalIgnoreCase) == 0)
			{
				if (this._usersettings.Update(relatedObjectId))
				{
					// The event uses the relationship string exactly as the caller passed it, so
					// its casing may differ from "UserSettings".
					this.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(relationship));
				}
				return;
			}
			base.UpdateOneToOneRelationship(relationship, relatedObjectId);
		}
		
		/// <summary>
		/// Reference to the user settings.
		/// </summary>
		[DataMember(Name="UserSettings", EmitDefaultValue=true)]
		private JaldeMex.ProcessExpert.Data.Reference<JaldeMex.ProcessExpert.Application.UserSettings> _usersettings;
	}
}
