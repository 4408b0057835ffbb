/*
 * Defines a persisted workspace entity that holds references to instances and their position data,
 * and supports export, identifier renaming and deletion. Both reference lists are wrapped by
 * private setters that pass this entity as owner along with the property name, and that raise
 * OnModified. Export(IFormatter) builds and caches an AssetWorkSpaceRecord, which ExportInstances
 * later reads. That call must therefore come before Export(formatter, result) or ExportInstances.
 * A rename runs from Update through UpdateIdentifier inside a TransactionRecord.
 * OnIdentifierChanging checks the format and the workspace-wide uniqueness through
 * AssetWorkspaceRoot before deferring to the base. Deletion is handed to the AssetWorkspaceRoot
 * singleton.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Application.Source.Model;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Instantiation.Transient;

namespace JaldeMex.ProcessExpert.Application
{
    [Persistible]
    [System.Runtime.Serialization.DataContract(Namespace = "JaldeMex.ProcessExpert.Application")]
    public class AssetWorkSpace : BaseEntity, IMultiExportable, IUpdatable, IDeletable<AssetWorkSpace>
    {
        /// <summary>
        /// Serialized under the data-member name ApplicationInstances.
        /// </summary>
        [Persistent]
        [System.Runtime.Serialization.DataMember(Name = "ApplicationInstances")]
        private References<Instance> applicationInstances;

        /// <summary>
        /// The DataMember name is the serialized key, so it must keep exactly this spelling for
        /// existing data to load.
        /// </summary>
        [Persistent]
        [System.Runtime.Serialization.DataMember(Name = "InstancesPostionData")]
        private References<LinkedInstancePosition> instancesPostionData;

        /// <summary>
        /// Holds no value until Export(IFormatter) runs, and is not persisted; ExportInstances
        /// reads it directly.
        /// </summary>
        private AssetWorkSpaceRecord assetWorkSpaceRecord;

        /// <summary>
        /// Both lists go through the private setters, so even the initial empty lists are wrapped
        /// with this entity as owner.
        /// </summary>
        public AssetWorkSpace(string identifier)
        {
            base.Identifier = identifier;
            InstancesPostionData = new References<LinkedInstancePosition>();
            ApplicationInstances = new References<Instance>();
        }

        /// <summary>
        /// Always built from the identifier alone, e.g. "WS1" gives "Root\WS1".
        /// </summary>
        public override string FullPath
        {
            get
            {
                return "Root\\" + Identifier;
            }
        }

        [Persistent]
        public References<Instance> ApplicationInstances
        {
            get
            {
                return this.applicationInstances;
            }
            // Assigning the same reference does nothing. Otherwise the incoming list is wrapped as
            // a new References, and OnModified receives the raw value and the previous list.
            private set
            {
                if (this.applicationInstances != value)
                {
                    IList<Instance> oldValue = this.applicationInstances;
                    this.applicationInstances = new References<Instance>(value, this, "ApplicationInstances");
                    OnModified("ApplicationInstances", value, oldValue);
                }
            }
        }

        [Persistent]
        public References<LinkedInstancePosition> InstancesPostionData
        {
            get
            {
                return this.instancesPostionData;
            }
            // Follows the same pattern as ApplicationInstances: no change for the same reference,
            // otherwise wrap the list and report through OnModified.
            private set
            {
                if (this.instancesPostionData != value)
                {
                    IList<LinkedInstancePosition> oldValue = this.instancesPostionData;
                    this.instancesPostionData = new References<LinkedInstancePosition>(value, this, "InstancesPostionData");
                    OnModified("InstancesPostionData", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Each position entry is evicted before the lists are cleared. Referenced instances are
        /// only removed from the list, not evicted, and the base eviction runs last.
        /// </summary>
        public override void Evict()
        {
            foreach (var workSpaceData in InstancesPostionData)
            {
                workSpaceData.Evict();
            }
            InstancesPostionData.Clear();
            ApplicationInstances.Clear();
            base.Evict();
        }

        /// <summary>
        /// The object name comes from GetType, so a derived type is serialized under its own type
        /// name. The record is kept for ExportInstances.
        /// </summary>
        public void Export(IFormatter formatter)
        {
            assetWorkSpaceRecord = new AssetWorkSpaceRecord(this);
            string objectName = this.GetType().Name;
            formatter.Serialize(objectName, assetWorkSpaceRecord);
        }

        /// <summary>
        /// Writes only the instance records from the cached record. Only a CsvFormatter also adds
        /// WorkSpace to the result.
        /// </summary>
        public void Export(IFormatter formatter, ExportResult result)
        {
            ExportInstances(formatter);
            if (formatter is CsvFormatter)
            {
                result.Add(ExportResult.ExportedItem.WorkSpace);
            }
        }

        public void ExportInstances(IFormatter formatter)
        {
            foreach (var rec in assetWorkSpaceRecord.InstanceRecords)
            {
                string objectName = this.GetType().Name;
                formatter.Serialize(objectName, rec);
            }
        }

        public bool CanExport(out string reason)
        {
            reason = string.Empty;
            return true;
        }

        public void AddExportables(IExportable exportable, SimpleFormatter writer, bool addParent = false)
        {
        }

        /// <summary>
        /// Acts only when exportable is an ApplicationExportRecord. Each instance is added to
        /// LinkedInstances at most once. AddExportables is then called for every key in that
        /// dictionary, which includes instances put there by earlier workspaces.
        /// </summary>
        public void AddExportables(IExportable exportable, CsvFormatter writer, bool exportInstances = true)
        {
            var applicationExportRecord = exportable as ApplicationExportRecord;
            if (applicationExportRecord != null)
            {
                applicationExportRecord.AssetWorkSpaces.Add(this);
                if (exportInstances && !AssetWorkspaceRoot.Instance.ExportFromRoot)
                {
                    IDictionary<ApplicationInstance, ApplicationInstanceRecord> linkedInstances = (exportable as ApplicationExportRecord)?.LinkedInstances;

                    foreach (ApplicationInstance item in ApplicationInstances)
                    {
                        ApplicationInstanceRecord record = new ApplicationInstanceRecord(item);
                        if (!linkedInstances.ContainsKey(item))
                        {
                            linkedInstances.Add(item, record);
                        }
                    }

                    foreach (var item in linkedInstances )
                    {
                        item.Key.AddExportables(exportable, writer, true);
                    }
                }
            }
        }

        /// <summary>
        /// Only the "Identifier" expression is supported; anything else throws
        /// NotSupportedException. NewValue.ToString() runs before the lock is taken, so a null
        /// NewValue fails before locking.
        /// </summary>
        public virtual void Update(UpdateArgs args)
        {
            string newValue = args.NewValue.ToString();
            this.LockForModification(this.Identifier);

            ActionData actionData = new ActionData()
            {
                Entity = this.FullPath,
                EntityType = "WorkSpace"
            };

            string message = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", "WorkSpace");

            if ("Identifier" == args.Expression)
            {
                UpdateIdentifier(actionData, newValue, message);
            }
            else
            {
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Property '{0}' can't be updated.", args.Expression));
            }
        }

        /// <summary>
        /// Always reports success, even for expressions that Update will reject.
        /// </summary>
        public bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
            reasonNotUpdate = string.Empty;
            return true;
        }

        /// <summary>
        /// Does nothing when the value is unchanged. Validation failures are recorded in the audit
        /// trail and then rethrown, and the transaction is then disposed without being marked
        /// complete.
        /// </summary>
        private void UpdateIdentifier(ActionData actionData, string newValue, string message)
        {
            if (this.Identifier != newValue)
            {
                using (TransactionRecord transactionRecord = new TransactionRecord("Update", this.FullPath, message, "Folder", false))
                {
                    try
                    {
                        string oldValue = this.Identifier;
                        this.Identifier = newValue;
                        actionData.Attribute = "Identifier";
                        actionData.OldValue = oldValue;
                        actionData.NewValue = newValue;

                        NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, this.Identifier);
                    }
                    catch (IdentifierNotValidException)
                    {
                        SendIdentiferNotUpdatedNotification(actionData, "Identifier", "Identifier is not unique.");
                        throw;
                    }
                    catch (ArgumentException exception)
                    {
                        SendIdentiferNotUpdatedNotification(actionData, "Identifier", exception.Message);
                        throw;
                    }

                    // Reached only when both the assignment and the change notification succeeded.
                    transactionRecord.Complete = true;
                }
            }
        }

        /// <summary>
        /// Writes directly to the audit provider, producing for example "WS1 (Identifier) is  not
        /// updated - Identifier is not unique.".
        /// </summary>
        private void SendIdentiferNotUpdatedNotification(ActionData actionData, string property, string reason)
        {
            actionData.Message = string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", this.Identifier, property, reason);
            actionData.Action = "Update";
            SvcExecutionContext.Current.AuditProvider.Record(actionData);
        }

        /// <summary>
        /// The format check runs before the uniqueness check. The uniqueness lookup passes
        /// this.Key, which it receives along with the new value.
        /// </summary>
        protected override void OnIdentifierChanging(string propName, string value)
        {
            ValidateIdentifierFormat(value);

            if (!AssetWorkspaceRoot.Instance.IsWorkspaceIdentifierUnique(value, this.Key))
            {
                string message = "Identifier is not unique.";
                throw new IdentifierNotValidException(this, message);
            }

            base.OnIdentifierChanging(propName, value);
        }

        /// <summary>
        /// A leading space fails the first-character rule. "$Plant 1" passes, "1Plant" fails on its
        /// first character, and "A-B" fails at '-'.
        /// </summary>
        private static void ValidateIdentifierFormat(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new ArgumentException("Identifier cannot be empty.");
            }

            if (value[0] != '$' && !char.IsLetter(value[0]))
            {
                throw new ArgumentException("The first character must be a letter or $.");
            }

            char[] allowedCharacters = new char[] { ' ', '_', '$' };

            foreach (var c in value)
            {
                if (!allowedCharacters.Contains(c) && !char.IsLetterOrDigit(c))
                {
                    throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Character {0} is invalid.", c.ToString(CultureInfo.InvariantCulture)));
                }
            }
        }

        /// <summary>
        /// Every workspace returns the same root singleton as its deletor.
        /// </summary>
        public IDeletor<AssetWorkSpace> GetDeletor()
        {
            return AssetWorkspaceRoot.Instance;
        }

        public string ConfirmationMessage()
        {
            return string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete {0}?", Identifier);
        }

        public void AddExportables(IExportable exportable, SimpleFormatter writer, System.Collections.Generic.IList<object> selectedItems, bool addParent = false)
        {
        }

        public override string NotificationEntityDisplayName
        {
            get
            {
                return this.Identifier;
            }
        }
    }
}
