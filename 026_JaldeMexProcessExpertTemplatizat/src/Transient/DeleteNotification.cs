/*
 * Builds a transient notification for a delete action, either for one entity with its formatted
 * path or for several entities at once.
 */
using System;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;

namespace JaldeMex.ProcessExpert.Templatization.Transient
{
    public class DeleteNotification : TransientNotification
    {
        public DeleteNotification(Entity target, string entityType)
        {
            Action = "Delete";
            Path = Helper.Format(target);
            Message = Domain.ActionMessage("Delete {0}", entityType);
            EntityType = entityType;            
        }

        /// <summary>
        /// The base constructor receives fixed texts, and then Message and EntityType are set from
        /// the given entity type.
        /// </summary>
        public DeleteNotification(string entityType)
            : base("Delete", "Multiple Entities", "Delete")
        {
            Message = Domain.ActionMessage("Delete {0}", entityType);
            EntityType = entityType;            
        }
    }
}
