/*
 * Abstract base for VJC project services. It persists a parent cluster reference, Port and
 * LegacyPort, and each setter raises OnModified only when the value really changes. Update routes
 * a property edit to the matching setter and then sends a change notification, while
 * OnIdentifierChanging checks the new text before base validation runs. Evict queues this
 * service's record, keyed by Key, for deletion from the subclass's table and from the "NETADDR"
 * table. Generate locks the service and its cluster, fills a VjcBulkUpdate for the owning project
 * through the overridable overload, and then applies it. GenerateFields builds the column map that
 * a subclass can write.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Project.Helpers;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.Vjc.Tools.Dbf;
using Constants = JaldeMex.ProcessExpert.Project.Constants;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    /// <summary>
    /// Base class for all VJC Project services.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public abstract class VjcService : PeService, IVjcEvict, IGeneratable, IUpdatable
    {
        #region Fields
        /// <summary>
        /// Serialized under the contract name "Parent". The Parent property converts between this
        /// reference and Cluster in both directions.
        /// </summary>
        [Persistent, DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [DataMember (Name="Parent")]
        private Reference<Cluster> parentReference;

        /// <summary>
        /// Holds the value of <see cref="Port"/> property.
        /// </summary>
        [Persistent]
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int port;

        /// <summary>
        /// Backing field for LegacyPort. GenerateFields writes it to the PORT column, while Port
        /// goes to PFPORT.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Persistent]
        private int legacyPort;
        #endregion

        #region Abstract Members

        /// <summary>
        /// Name of the update table that Evict removes this service's record from.
        /// </summary>
        protected internal abstract string TableName { get; }

        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the <see href="VJCproject.Cluster">Cluster</see> to which this <see cref="VjcService"/> belongs.
        /// </summary>
        [Persistent]
        public Cluster Parent
        {
            // Passes the stored reference out as a Cluster through its conversion.
            get { return parentReference; }
            set
            {
                // OnModified fires only on a real change. The old cluster is captured before
                // assignment so the event carries both the new and the previous value.
                if (parentReference != value)
                {
                    Cluster old = parentReference;
                    parentReference = value;
                    OnModified("Parent", value, old);
                }
            }
        }

        /// <summary>
        /// Gets or sets the Port of this Vjc service.
        /// </summary>
        [Persistent]
        [DataMember]
        public int Port
        {
            get { return port; }
            set
            {
                // Setting the same port again raises no modification event.
                if (port != value)
                {
                    int old = port;

                    port = value;
                    OnModified("Port", value, old);
                }
            }
        }

        /// <summary>
        /// Gets or sets the legacy port.
        /// </summary>
        /// <value>
        /// The legacy port.
        /// </value>
        [Persistent]
        [DataMember]
        public int LegacyPort
        {
            get { return legacyPort; }
            set
            {
                // Same change-only pattern as Port: the old value is kept so OnModified receives
                // both values.
                if (legacyPort != value)
                {
                    int old = legacyPort;
                    legacyPort = value;
                    OnModified("LegacyPort", value, old);
                }
            }
        }

        /// <summary>
        /// Gets/Sets IP address of the remote host.
        /// </summary>
        public string IpAddress { get; set; }
 
        /// <summary>
        /// Tcp listening port number of the remote host.
        /// </summary>
        public string TcpListeningPort { get; set; }

        public bool IsFromBuild { get; set; }

        #endregion

        #region Protected Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VjcService"/> class.
        /// </summary>
        protected VjcService()
        {
            // New instances start out modified. Only the Generate(updates, netAddress) overload
            // clears the flag again.
            IsModified = true;
        }
        #endregion

        public override string ParentFullPath
        {
            // Requires both Parent and Parent.Parent to be set. For example, project "P1" and
            // cluster "C1" give "P1\C1\Services".
            get { return Parent.Parent.Identifier + "\\" + Parent.Identifier + "\\Services"; }
        }

        public override IDeletor<PeService> GetDeletor()
        {
            // The owning cluster acts as the deletor, so deletion of this service goes through the
            // cluster.
            return Parent;
        }

        /// <summary>
        /// Gets the confirmation message which is required to delete the entity.
        /// </summary>
        /// <returns>The confirmation message</returns>
        public override string ConfirmationMessage()
        {
            return string.Format(CultureInfo.InvariantCulture, "Are you sure you want to delete {0}?", Identifier);
        }

        public virtual void Evict(VjcBulkUpdate updates)
        {
            // The deletion lock is taken before base eviction, so a lock failure stops the method
            // before anything is removed.
            this.LockForDeletion(Identifier);

            base.Evict();

            // On a full delete no per-record deletions are queued, but the delete notification
            // below is still sent.
            if (!updates.FullDelete)
            {
                UpdateTable table = updates.GetUpdateTable(TableName);
                // Formats Key with the invariant culture, the same text GenerateFields writes to
                // SOCOID, so the queued key matches that value.
                string key = Key.ToString(CultureInfo.InvariantCulture);

                UpdateTable netAddressTable = updates.GetUpdateTable("NETADDR");
                table.DeleteRecords.Add(key);
                netAddressTable.DeleteRecords.Add(key);
            }

            NotificationHelper.SendNotification("Delete", EntityFullPath, string.Format(CultureInfo.InvariantCulture, "{0} is deleted", Identifier), this.EntityType);
        }

        /// <summary>
        /// Base services accept every update. Subclasses can override this to refuse one with a
        /// reason.
        /// </summary>
        public virtual bool CanUpdate(UpdateArgs args, out string reasonNotUpdate)
        {
            reasonNotUpdate = string.Empty;
            return true;
        }

        public virtual void Update(UpdateArgs args)
        {
            // The lock comes first, so a refused lock leaves the properties untouched.
            this.LockForModification(Identifier, "editing the properties");

            // args.NewValue must be non-null. Surrounding spaces are trimmed before use, so " 8080
            // " becomes "8080".
            var strNewValue = args.NewValue.ToString().Trim();
            // Captured before a possible Identifier change so the notification can name the entity
            // as it was before the edit.
            var originalId = Identifier;
            IsModified = true;
            //sending notifications as a part of changes
            var actionData = new ActionData
            {
                Entity = EntityFullPath,
                NewValue = strNewValue,
                EntityType = EntityType
            };
            // An unknown expression throws NotImplementedException after the lock and IsModified
            // have already been applied, and no notification is sent.
            switch (args.Expression)
            {
                case Constants.Description:
                    actionData.OldValue = Description;
                    actionData.Attribute = Constants.Description;
                    Description = strNewValue;
                    break;
                case Constants.Identifier:
                    actionData.OldValue = Identifier;
                    actionData.Attribute = Constants.Identifier;
                    Identifier = strNewValue;
                    break;
                case "Port":
                    actionData.OldValue = Port.ToString(CultureInfo.InvariantCulture);
                    actionData.Attribute = "Port";
                    // Convert.ToInt32 throws FormatException for non-numeric text. In that case
                    // Port keeps its old value and no notification goes out.
                    Port = Convert.ToInt32(strNewValue, CultureInfo.InvariantCulture);
                    break;
                case Constants.LegacyPort:
                    actionData.OldValue = LegacyPort.ToString(CultureInfo.InvariantCulture);
                    actionData.Attribute = Constants.LegacyPort;
                    LegacyPort = Convert.ToInt32(strNewValue, CultureInfo.InvariantCulture);
                    break;
                default:
                    throw new NotImplementedException();
            }
            // Sent only after the assignment in the chosen case has succeeded.
            NotificationHelper.SendPropertyChangeNotificationWithAttribute(actionData, originalId);
        }

        /// <summary>
        /// Gets the full path to this entity.
        /// </summary>
        /// <returns>
        /// The full path to this entity.
        /// </returns>
        public override string EntityFullPath
        {
            // For example, service "S1" under the path above gives "P1\C1\Services\S1".
            get { return ParentFullPath + "\\" + Identifier; }
        }

        public override string NotificationEntity
        {
            get { return Constants.Services; }
        }

        /// <summary>
        /// Validates a pending value by property name. Each Identifier check sends an "Update"
        /// notification and then throws IdentifierNotValidException, so the change is refused.
        /// </summary>
        protected override void OnIdentifierChanging(string propName, string value)
        {
            switch (propName)
            {
                case Constants.Identifier:
                    if (string.IsNullOrEmpty(value))
                    {
                        NotificationHelper.SendNotification("Update", value, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", Constants.Identifier, value, "Identifier cannot be empty."));
                        throw new IdentifierNotValidException(this, "Identifier cannot be empty.");
                    }
                    // ContainsSpecialCharacter(true) is the test behind the message that only '_'
                    // is allowed among special characters.
                    if (value.ContainsSpecialCharacter(true))
                    {
                        NotificationHelper.SendNotification("Update", value, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", Constants.Identifier, value, "Special characters except '_' are not allowed."));
                        throw new IdentifierNotValidException(this, "Special characters except '_' are not allowed.");
                    }
                    // Uniqueness is checked only while a parent cluster is set. The scan covers
                    // the whole project, not just this cluster.
                    if (Parent != null && !IsIdentifierUnique(Parent.Parent, value, Key))
                    {
                        string errorMessage = string.Format(CultureInfo.InvariantCulture, "Duplicate Identifier, '{0}' already exists in '{1}'.", value, Parent.Parent.Identifier);
                        NotificationHelper.SendNotification("Update", value, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", Constants.Identifier, value, errorMessage));
                        throw new IdentifierNotValidException(this, errorMessage);
                    }
                    break;
                case Constants.Description:
                    break;
                // This case matches only the exact text "PORT". A value that fails to parse throws
                // without sending a notification.
                case "PORT":
                    int parsedPort;
                    bool result = int.TryParse(value, out parsedPort);
                    if (!result)
                    {
                        throw new IdentifierNotValidException(this, "Identifier cannot be empty.");
                    }
                    break;
                case Constants.LegacyPort:
                    int parsedLegacyPort;
                    result = int.TryParse(value, out parsedLegacyPort);
                    if (!result)
                    {
                        NotificationHelper.SendNotification("Update", value, string.Format(CultureInfo.InvariantCulture, "{0} ({1}) is  not updated - {2}", Constants.Identifier, value, "Identifier cannot be empty."));
                        throw new IdentifierNotValidException(this, "Identifier cannot be empty.");
                    }
                    break;
                // Names not listed here return early and never reach base.OnIdentifierChanging.
                default:
                    return;
            }
            base.OnIdentifierChanging(propName, value);
        }

        /// <summary>
        /// The base class never blocks generation.
        /// </summary>
        public virtual bool CanGenerate(out string cannotReason)
        {
            cannotReason = string.Empty;
            return true;
        }

        /// <summary>
        /// Generates this entity.
        /// </summary>
        public virtual GenerationResult Generate(bool isOnlyGenerate = true)
        {
            // Locks the service and then its cluster. The bulk update targets the owning project,
            // and changes are applied only after the overload has filled it. The isOnlyGenerate
            // argument is not read here.
            this.LockForModification(Identifier);

            Parent.LockForModification(Parent.Identifier);
            VjcBulkUpdate updates = new VjcBulkUpdate(false, Parent.Parent, false);
            Generate(updates, "localhost");

            updates.ApplyChanges();

            return updates.GenerationResult;
        }

        public void PropagateAutoAssignmentToParent(bool IsAutoAssignment)
        {
        }

        /// <summary>
        /// Generates this entity.
        /// </summary>
        public virtual void Generate(VjcBulkUpdate updates, string netAddress)
        {
            // The base overload only clears the modified flag. Overrides that queue records should
            // still clear it.
            IsModified = false;
        }

        /// <summary>
        /// Builds column-to-text pairs for this service. For example, Port 5000, LegacyPort 4000
        /// and Key 42 give PORT "4000", PFPORT "5000" and SOCOID "42". ALLOW_RPC is always "TRUE".
        /// </summary>
        protected IDictionary<string, string> GenerateFields(string ipAddress)
        {
            string clusterIdentifier = Parent.Identifier;

            Dictionary<string, string> fields = new Dictionary<string, string>
            {                
                { ProjectConfiguration.CLUSTER, clusterIdentifier },
                { ProjectConfiguration.NAME, Identifier},                
                { ProjectConfiguration.COMMENT, Description },
                { ProjectConfiguration.NETADDR, ipAddress },
                { ProjectConfiguration.PORT, LegacyPort.ToString(CultureInfo.InvariantCulture)},
                { ProjectConfiguration.PFPORT, Port.ToString(CultureInfo.InvariantCulture) },
                { ProjectConfiguration.SOCOID, Key.ToString(CultureInfo.InvariantCulture) },
                { ProjectConfiguration.ALLOW_RPC, "TRUE"}
            };

            return fields;
        }

        /// <summary>
        /// The name counts as unique if no service or IO service in any cluster of the project
        /// matches it, ignoring case, with a different Key. The service with the same Key, normally
        /// this one, is skipped. A project with no clusters yields true.
        /// </summary>
        private static bool IsIdentifierUnique(VjcProject project, string identifier, long key)
        {
            bool isUnique = project.Clusters.All(cluster => !cluster.Services.Any(
                service => service.Identifier.Equals(identifier, StringComparison.OrdinalIgnoreCase) && service.Key != key));

            // IO services are scanned only when no regular service already clashes.
            if (isUnique)
            {
                // For example, "pump1" clashes with an IO service "PUMP1" that has another key.
                isUnique = project.Clusters.All(cluster => !cluster.IoServices.Any(
                    service => service.Identifier.Equals(identifier, StringComparison.OrdinalIgnoreCase) && service.Key != key));
            }

            return isUnique;
        }

        /// <summary>
        /// Writes Port before LegacyPort after the base data. Read restores them under the same
        /// names.
        /// </summary>
        public override void Write(IWriter writer)
        {
            base.Write(writer);

            writer.Write("Port", Port);
            writer.Write("LegacyPort", LegacyPort);
        }

        public override void Read(IReader reader)
        {
            base.Read(reader);
            // Values go through the property setters, so a loaded value that differs from the
            // current one raises OnModified.
            Port = reader.Read<int>("Port");
            LegacyPort = reader.Read<int>("LegacyPort");
        }

        /// <summary>
        /// Base services never report auto assignment.
        /// </summary>
        public bool CheckForAutoAssignment()
        {
            return false;
        }
    }
}
