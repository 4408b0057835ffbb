/*
 * Manages template locks through the context's LockProvider and purges temporal templates. A
 * blanket lock stores a temporal replica's key as invariant text in its Remarks. Release later
 * parses that key, unlinks a Reference that targets the replica and deletes the replica. When a
 * user session ends, temporal templates whose keys appear in no lock remark are deleted. At server
 * start, orphaned shared-content references and all temporal templates are removed inside a new
 * Global context.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Locking;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Repository;
using NLog;

namespace JaldeMex.ProcessExpert.Templatization
{
    public static class TemplateLockingExtension
    {
        #region Blanket lock

        /// <summary>
        /// When self is true, any lock on the template blocks access; otherwise only blanket-scope
        /// locks do. On success, every group that Root.GetLocations returns gets a deletion lock.
        /// </summary>
        public static void CheckFullAccess(this BaseTemplate sender, bool self)
        {
            if ((self ? SvcExecutionContext.Current.LockProvider.GetLocks(sender) : SvcExecutionContext.Current.LockProvider.GetLocks(sender, LockScope.Blanket)).Any())
                throw new ConcurrentUsageException(sender.GetLockInfo(Helper.Format(sender)));
            foreach (var group in Root.GetLocations(sender))
                group.Lock();
        }

        public static void CheckFullAccess(this BaseTemplate sender)
        {
            CheckFullAccess(sender, false);
        }

        #endregion

        #region Temporal Lock

        /// <summary>
        /// Only write requests are checked: an existing blanket write lock throws, and read locks
        /// never conflict here.
        /// </summary>
        private static void CheckWriteAccess(this BaseTemplate sender, LockMode mode)
        {
            if (mode == LockMode.Write)
                if (SvcExecutionContext.Current.LockProvider.GetLocks(sender, LockScope.Blanket).Any(l => l.Mode == LockMode.Write))
                    throw new ConcurrentUsageException(sender.GetLockInfo(Helper.Format(sender)));
        }

        public static BaseTemplate Lock(this BaseTemplate sender, LockMode mode)
        {
            CheckWriteAccess(sender, mode);
            // The replica is made before the lock so its key can be stored as the remark. Read
            // takes a shared lock and every other mode takes an exclusive one.
            var replicate = Root.Replicate(sender);
            SvcExecutionContext.Current.LockProvider.Lock(sender, LockScope.Blanket, mode,
                mode == LockMode.Read ? LockType.Shared : LockType.Exclusive,
                replicate.Key.ToString(CultureInfo.InvariantCulture), true);
            return replicate;
        }

        public static void Lock(this BaseTemplate sender, LockMode mode, BaseTemplate temporal)
        {
            CheckWriteAccess(sender, mode);
            // Any earlier blanket lock is dropped first, so the new remark names the given
            // temporal template instead.
            Unlock(sender);
            SvcExecutionContext.Current.LockProvider.Lock(sender, LockScope.Blanket, mode,
                mode == LockMode.Read ? LockType.Shared : LockType.Exclusive,
                temporal.Key.ToString(CultureInfo.InvariantCulture), true);
        }

        public static void Unlock(this BaseTemplate sender)
        {
            SvcExecutionContext.Current.LockProvider.Unlock(sender, LockScope.Blanket, LockMode.Any);
        }

        public static void Release(this BaseTemplate sender)
        {
            // The lock data must be read before unlocking, because the remark holding the replica
            // key is gone afterwards. For example, a remark of "42" leads to unlinking and
            // deleting the template with key 42.
            ILock lockData = SvcExecutionContext.Current.LockProvider.GetLockData(sender, LockScope.Blanket, LockMode.Any);
            Unlock(sender);
            if (lockData == null || String.IsNullOrEmpty(lockData.Remarks)) return;
            var key = Int64.Parse(lockData.Remarks, CultureInfo.InvariantCulture);
            FixTemporalReference(key);
            var template = SvcExecutionContext.Current.DataProvider.First<BaseTemplate>("%ID = ?", key);
            if (template != null) Root.DeleteBaseTemplate(template);
        }

        private static void FixTemporalReference(long temporalID)
        {
            var references = SvcExecutionContext.Current.DataProvider.All<Reference>();
            if (references == null)
                return;
            // Find removes only the first Reference whose target key matches; any further matches
            // stay.
            var reference = references.ToList().Find(r => r.Target.Key == temporalID);

            if (reference != null)
            {
                var template = reference.Target;

                if (template != null)
                {
                    string msg = string.Format(
                    CultureInfo.InvariantCulture,
                    "The temporal template '{0}-{1}' is detected with reference", template.Identifier, template.Version);
                    SvcExecutionContext.Current.ServiceHub.Logger.Log(LogLevel.Trace, msg);
                    reference.Parent.DeleteNode(reference);
                }
            }
        }

        [Subscribe(Message = typeof(SessionTerminationNotification))]
        public static void PurgeTemplates(object sender, SessionTerminationNotification message)
        {
            if (message.SessionType != SessionType.User) return;
            // Passing false keeps temporal templates whose key is still named in some lock remark.
            CleanTemporalTemplates(false);
        }

        private static void CleanTemporalTemplates(bool all)
        {
            var templates = SvcExecutionContext.Current.DataProvider.All<BaseTemplate>().ToList();
            var lockedTemplates = new List<string>();
            foreach (var t in templates)
            {
                // Remarks are gathered from locks on every template, so a template survives if any
                // lock anywhere names its key.
                var locks = SvcExecutionContext.Current.LockProvider.GetLocks(t);
                if (locks != null)
                    lockedTemplates.AddRange(locks.Where(l => l.Remarks != null).Select(l => l.Remarks));
            }

            // With all set to true the remark check is skipped, so a temporal template named by a
            // leftover lock is still deleted.
            var deleteList = all
                ? templates.Where(t => t.Version == Root.TemporalVersion)
                : templates.Where(t => t.Version == Root.TemporalVersion &&
                                       !lockedTemplates.Contains(t.Key.ToString(CultureInfo.InvariantCulture)));

            foreach (var t in deleteList)
            {
                // The reference is unlinked before the template is deleted, so no Reference stays
                // pointed at a removed template.
                FixTemporalReference(t.Key);
                Root.DeleteBaseTemplate(t);
            }
        }

        private static void CleanOrphanSharedContentReference()
        {
            var refences = SvcExecutionContext.Current.DataProvider.All<GlobalContentReference>();
            foreach (var reference in refences)
            {
                // SafeGet turns EntityNotFoundException into null, and a reference with no user is
                // evicted.
                var holder = SafeGet(() => reference.User);
                if (holder == null)
                {
                    reference.Evict();
                    continue;
                }
                var face = holder as Facet;
                // A Facet holder keeps the reference only if one of its SharedContents has the
                // same key. Holders of other types keep it.
                if (face != null && face.SharedContents.All(c => c.Key != reference.Key))
                    reference.Evict();
            }
        }

        private static Entity SafeGet(Func<Entity> getter)
        {
            try
            {
                return getter();
            }
            catch (EntityNotFoundException)
            {
                return null;
            }
        }
        #endregion

        [Subscribe(Source = typeof(object), Message = typeof(ServerStatusNotification))]
        public static void ServerStartUp(object serviceHub, ServerStatusNotification notification)
        {
            if (notification.Status != ServerStatus.Started) return;
            try
            {
                // Startup cleanup runs in a new scope named Global, built from the current info,
                // the platform hub and a new data provider initializer.
                var context = new JaldeMex.ProcessExpert.FoundationServices.SvcExecutionContextScope("Global", SvcExecutionContext.Current.Info,
                          JaldeMex.ProcessExpert.FoundationServices.PlatformServiceHub.Instance,
                          new JaldeMex.ProcessExpert.FoundationServices.DataProviderInitializer());
                context.ExecuteRequest(() =>
                                           {
                                               CleanOrphanSharedContentReference();
                                               CleanTemporalTemplates(true);
                                               Root.FixUnreferencedTemplates();
                                           });
            }
            catch (System.Data.InvalidConstraintException ex)
            {
                // A constraint violation clears the data provider and is then logged. Other
                // exception types are not caught here.
                SvcExecutionContext.Current.DataProvider.Clear();
                SvcExecutionContext.Current.ServiceHub.Logger.LogException(LogLevel.Error, ex.Message, ex);
            }
        }
    }
}
