/*
 * Defines the abstract base for template-tree nodes that are persisted and serialized by data
 * contract. Each subclass supplies its own Identifier, and a node may sit under a parent Group
 * held through a persistent reference. Setting Parent raises a modification event with the new and
 * old values, but only when the value actually changes. Delete evicts the entity, and two helpers
 * report an update's progress or failure to the notification service under the fixed entity name
 * "Global".
 */
using System.Globalization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
namespace JaldeMex.ProcessExpert.Templatization {
    [System.Diagnostics.CodeAnalysis.SuppressMessage(
    "Microsoft.Naming",
    "CA1724:TypeNamesShouldNotMatchNamespaces",
    Justification = "To reduce the conflicts between namespace and type Node.")]
    [Persistible(Global = true)]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public abstract class Node : Entity, IIdentifiable {
        /// <summary>
        /// NotifyFailureUpdate passes the update's old and new values through an as-string cast, so
        /// non-string values arrive as null; it then sets the completion status to Error.
        /// </summary>
        [DataMember]public abstract string Identifier {get;internal set;}[Persistent][DataMember(Name="Parent")]Reference<Group> parentValue;[Persistent]public Group Parent {get {return parentValue;}internal set {if (parentValue != value) {Group oldValue = parentValue;parentValue = value;OnModified("Parent", value, oldValue, true);}}}protected internal Node() {}public virtual void Delete() {Evict();}protected void NotifyHeaderUpdate() {var globalEntityId = "Global";var notificationMessage = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Update", globalEntityId);NotificationHelper.SendNotification("Update", "Global", notificationMessage, globalEntityId, false);SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");}protected void NotifyFailureUpdate(UpdateArgs args, string errorMsg) {NotificationHelper.SendPropertyFailedNotificationWithAttribute(new ActionData {Attribute = args.Expression,Entity = "Global",EntityType = "Global",OldValue = args.OldValue as string,NewValue = args.NewValue as string}, Identifier, errorMsg);NotificationHelper.SendCompletionStatus(TrailState.Error);}}}
