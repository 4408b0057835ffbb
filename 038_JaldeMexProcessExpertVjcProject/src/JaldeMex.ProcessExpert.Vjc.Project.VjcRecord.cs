/*
 * Defines the base for project records that write rows into named update tables. Each record names
 * its table, builds a delete prompt, and can be evicted or edited through the bulk-update and
 * update interfaces. Eviction always drops the record from memory and, unless the batch is a full
 * delete, also queues its key for deletion. Edits name the property in an expression, carry a new
 * value and raise a property-change notification. OnIdentifierChanging checks identifier changes
 * and reports each rejection before throwing.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.ObjectContracts;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public abstract class VjcRecord : ProjectItem, IVjcEvict, IUpdatable
    {
        /// <summary>
        /// Name of the update table in a VjcBulkUpdate that this record's rows belong to; Evict
        /// uses it to find where the delete key goes.
        /// </summary>
        protected internal abstract string TableName { get; }

        /// <summary>
        /// Gets the confirmation message for delete operation
        /// </summary>
        /// <returns></returns>
        public virtual string ConfirmationMessage()
        {
            return string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete {0}?", Identifier);
        }

        /// <summary>
        /// Returns the bool value to determine whether entity is locked for modification.
        /// </summary>
        protected override bool IsLockedForModification()
        {
            return this.IsWriteLockedExclusively();
        }

        #region IVjcEvict implementation

        public virtual void Evict(VjcBulkUpdate updates)
        {
            // Memory eviction runs first and unconditionally, so a full delete still removes the
            // record even though nothing is queued.
            Evict();
            if (updates.FullDelete) // full delete, Evict from memory only
            {
                return;
            }
            // Deletes are queued by the record's key, formatted with the invariant culture so the
            // text does not vary by locale.
            UpdateTable table = updates.GetUpdateTable(TableName);
            string key = Key.ToString(CultureInfo.InvariantCulture);
            table.DeleteRecords.Add(key);
        }
        #endregion

        #region IUpdatable Implementation

        /// <summary>
        /// Determines whether the target entity can be updated for the given parameters
        /// </summary>
        /// <param name="args"></param>
        /// <param name="reasonNotUpdate"></param>
        /// <returns></returns>
        public bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
            // No condition is checked: every update is allowed and the reason is always empty.
            reasonNotUpdate = string.Empty;
            return true;
        }

        /// <summary>
        /// Updates the object.
        /// </summary>
        /// <param name="args"></param>
        public virtual void Update(UpdateArgs args)
        {
            // A null NewValue throws here, before any property or notification is touched;
            // surrounding whitespace is stripped from the stored value.
            var newValue = (args.NewValue).ToString().Trim();
            // Captured before the switch, so in the Identifier case the notification carries the
            // identifier as it was before the rename.
            var propName = Identifier;
            var data = new ActionData
            {
                Entity = EntityFullPath,
                EntityType = EntityType,
                NewValue = newValue
            };

            switch (args.Expression)
            {
                case "Description":
                    data.OldValue = Description;
                    data.Attribute = "Description";
                    // The notification goes out before the assignment, which a description
                    // cannot fail.
                    NotifyPropertyChange(data, propName);
                    Description = newValue;
                    break;

                case "Identifier":
                    data.OldValue = Identifier;
                    data.Attribute = "Identifier";
                    // Assigned before notifying, so if the new identifier is rejected and an
                    // exception escapes, no change notification is sent.
                    Identifier = newValue;
                    NotifyPropertyChange(data, propName);
                    break;

                default:
                    throw new NotSupportedException(args.Expression);
            }
        }

        private static void NotifyPropertyChange(ActionData data, string oldValue)
        {
            NotificationHelper.SendPropertyChangeNotificationWithAttribute(data, oldValue);
        }

        /// <summary>
        /// Identifier values are rejected when null, empty or flagged by ContainsSpecialCharacter.
        /// Each rejection first sends an Update notification, such as "Identifier () is  not
        /// updated - Identifier cannot be empty.", and then throws, so the reason is reported even
        /// though the change is refused.
        /// </summary>
        protected override void OnIdentifierChanging(string propName, string value)
        {
            switch (propName)
            {
                case "Identifier":
                    if (string.IsNullOrEmpty(value))
                    {
                        NotificationHelper.SendNotification("Update", value, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", value, "Identifier cannot be empty."));
                        throw new IdentifierNotValidException(this, "Identifier cannot be empty.");
                    }

                    if (value.ContainsSpecialCharacter(true))
                    {
                        NotificationHelper.SendNotification("Update", value, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", "Identifier", value, "Special characters except '_' are not allowed."));
                        throw new IdentifierNotValidException(this, "Special characters except '_' are not allowed.");
                    }
                    break;
                case "Description":
                    break;
                // Names other than Identifier and Description return without reaching the base
                // handler.
                default:
                    return;
            }
            base.OnIdentifierChanging(propName, value);
        }
        #endregion
    }
}
