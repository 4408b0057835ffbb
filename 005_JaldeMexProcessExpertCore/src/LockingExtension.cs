/*
 * Wraps the lock provider of the current service execution context in entity-level helpers.
 * Queries report whether a lock of a given mode, scope or type is held, Lock* calls take a lock
 * and throw ConcurrentUsageException on refusal, Try* calls return the result instead, and
 * ReleaseModificationLock unlocks. Every throwing call builds its exception details through
 * GetLockInfo, which reads the provider's lock data, resolves the owner to a user and client host
 * through the session manager, and picks a system name. UpdateEntityIsLockedProperty separately
 * finds locks owned by a frame and pushes ShowLock property changes to clients.
 */
namespace JaldeMex.ProcessExpert.Core
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using Data;
    using Data.Locking;
    using Data.Notification;
    using FoundationEssentials;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Exceptions;
    using FoundationEssentials.Services;

    public static class LockingExtension
    {
        [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.CsParser", "SA0102:Syntax Error", Justification = "Reviewed. Suppression is OK here.")]
        public static bool IsWriteLockedExclusively(this Entity source)
        {
            // Asks the provider directly for an exclusive-write lock of exclusive type, without
            // naming a scope.
            return SvcExecutionContext.Current.LockProvider.IsLock(source, LockMode.ExclusiveWrite, LockType.Exclusive);
        }

        public static bool IsLockedForViewing(this Entity source)
        {
            // A null result from the provider counts as no locks and gives false.
            IEnumerable<ILock> locks = SvcExecutionContext.Current.LockProvider.GetLocks(source);

            if (locks != null)
            {
                // Only a view lock in frame scope counts; a database-scope view lock is ignored
                // here.
                return locks.Any(l => (l.Mode == LockMode.View && l.Scope == LockScope.Frame));
            }

            return false;
        }

        public static bool IsLockedForModification(this IEntity source)
        {
            // Looks only at database-scope locks; any exclusive-write lock there answers true,
            // whatever its type.
            IEnumerable<ILock> locks = SvcExecutionContext.Current.LockProvider.GetLocks(source, LockScope.Database);

            if (locks != null)
            {
                return locks.Any(l => (l.Mode == LockMode.ExclusiveWrite));
            }

            return false;
        }

        public static bool IsFrameLockedForModification(this object source)
        {
            // Same test as IsLockedForModification, but over frame-scope locks and for any object.
            IEnumerable<ILock> locks = SvcExecutionContext.Current.LockProvider.GetLocks(source, LockScope.Frame);

            if (locks != null)
            {
                return locks.Any(l => (l.Mode == LockMode.ExclusiveWrite));
            }

            return false;
        }

        public static bool IsLockedExclusive(this object source)
        {
            IEnumerable<ILock> locks = SvcExecutionContext.Current.LockProvider.GetLocks(source, LockScope.Frame);

            if (locks != null)
            {
                // Any exclusive-type frame lock counts, regardless of its mode.
                return locks.Any(l => l.Type == LockType.Exclusive);
            }

            return false;
        }

        public static void LockForSharedWithinFrameScope(this Entity source, string identifier, string remark)
        {
            // The identifier is not passed to the provider; it only names the object in the
            // ConcurrentUsageException message built by GetLockInfo.
            if (!SvcExecutionContext.Current.LockProvider.Lock(source, LockScope.Frame, LockMode.ExclusiveWrite, LockType.Shared, remark))
            {
                throw new ConcurrentUsageException(GetLockInfo(source, identifier));
            }
        }

        public static void LockForModificationWithinFrameScope(this Entity source, string identifier, string remarks)
        {
            if (!SvcExecutionContext.Current.LockProvider.Lock(source, LockScope.Frame, LockMode.ExclusiveWrite, LockType.Exclusive, remarks))
            {
                throw new ConcurrentUsageException(GetLockInfo(source, identifier));
            }
        }

        /// <summary>
        /// Mode All with exclusive type is the widest frame lock here; LockForDeletion takes the
        /// same mode and type at database scope.
        /// </summary>
        public static void LockForAllWithinFrameScope(this Entity source, string identifier, string remarks)
        {
            if (!SvcExecutionContext.Current.LockProvider.Lock(source, LockScope.Frame, LockMode.All, LockType.Exclusive, remarks))
            {
                throw new ConcurrentUsageException(GetLockInfo(source, identifier));
            }
        }

        public static void LockForViewing(this Entity source, string identifier, string remarks)
        {
            if (!SvcExecutionContext.Current.LockProvider.Lock(source, LockScope.Frame, LockMode.View, LockType.Shared, remarks))
            {
                throw new ConcurrentUsageException(GetLockInfo(source, identifier));
            }
        }

        /// <summary>
        /// Unlike LockForViewing, this view lock is taken at database scope; remarks default to
        /// null.
        /// </summary>
        public static void LockForViewingWithinTransactionScope(this Entity source, string identifier, string remarks = null)
        {
            if (!SvcExecutionContext.Current.LockProvider.Lock(source, LockScope.Database, LockMode.View, LockType.Shared, remarks))
            {
                throw new ConcurrentUsageException(GetLockInfo(source, identifier));
            }
        }

        /// <summary>
        /// Passes a null remark, so the lock message falls back to the generic text. isForChildDeletion:
        /// the entity goes as the child of one being deleted; it is locked the same way.
        /// </summary>
        public static void LockForDeletion(this Entity source, string identifier, bool notifyClient = true, bool isForChildDeletion = false)
        {
            LockForDeletion(source, identifier, null, notifyClient);
        }

        public static void LockForDeletion(this Entity source, string identifier, string remark, bool notifyClient = true)
        {
            // Database scope, mode All and exclusive type; notifyClient is handed to the provider
            // as given.
            if (!SvcExecutionContext.Current.LockProvider.Lock(source, LockScope.Database, LockMode.All, LockType.Exclusive, remark, notifyClient))
            {
                throw new ConcurrentUsageException(GetLockInfo(source, identifier));
            }
        }

        /// <summary>
        /// isMultipleLock: the lock is one of several the command takes together; each is taken the same way.
        /// </summary>
        public static void LockForModification(this Entity source, string identifier, string remark, bool notifyClient = true, bool isMultipleLock = false)
        {
            // Takes the same lock as TryLockForModification, but a refusal throws instead of
            // returning false.
            if (!SvcExecutionContext.Current.LockProvider.Lock(source, LockScope.Database, LockMode.ExclusiveWrite, LockType.Exclusive, remark, notifyClient))
            {
                throw new ConcurrentUsageException(GetLockInfo(source, identifier));
            }
        }

        /// <summary>
        /// Locks the items one by one in enumeration order with the "Updating" remark; the first
        /// refusal throws, and locks already taken on earlier items stay in place.
        /// </summary>
        public static void LockForModification(this IEnumerable<Entity> lockItems, string identifier)
        {
            foreach (Entity item in lockItems)
            {
                item.LockForModification(identifier);
            }
        }

        /// <summary>
        /// Returns false on refusal instead of throwing, so the caller decides whether a held lock
        /// is an error.
        /// </summary>
        public static bool TryLockForModification(this Entity source, string remark, bool notifyClient = true)
        {
            return SvcExecutionContext.Current.LockProvider.Lock(source, LockScope.Database, LockMode.ExclusiveWrite, LockType.Exclusive, remark, notifyClient);
        }

        public static bool TryLockForViewing(this Entity source, string remark)
        {
            return SvcExecutionContext.Current.LockProvider.Lock(source, LockScope.Database, LockMode.View, LockType.Shared, remark);
        }

        public static void LockForModification(this Entity source, string identifier)
        {
            // The fixed remark "Updating" is not numeric, so if the provider reports it back as
            // the lock's remarks, GetLockInfo words the message as "locked for Updating".
            if (!SvcExecutionContext.Current.LockProvider.Lock(source, LockScope.Database, LockMode.ExclusiveWrite, LockType.Exclusive, "Updating"))
            {
                throw new ConcurrentUsageException(GetLockInfo(source, identifier));
            }
        }

        /// <summary>
        /// Returns every exclusive-write, exclusive-type lock record whose Owner equals ownerId, or
        /// an empty list when none match.
        /// </summary>
        private static IList<Data.Lock> GetLocksByOwner(string ownerId)
        {
            var lockedEnitites = new List<Data.Lock>();
            // The query runs in a new execution context scope named "GLOBAL", so
            // SvcExecutionContext.Current inside the lambda refers to that scope; the result
            // reaches the caller through the captured list.
            SvcExecutionContext.Current.ServiceHub.CreateNewExecutionContextScope("GLOBAL", SvcExecutionContext.Current.Info).ExecuteRequest(() =>
            {
                lockedEnitites = SvcExecutionContext.Current.DataProvider.Where<Data.Lock>("Owner = ? AND Mode = ? AND Type = ?", ownerId, LockMode.ExclusiveWrite, LockType.Exclusive).ToList();
            });

            return lockedEnitites;
        }

        internal static void UpdateEntityIsLockedProperty(this string frameId)
        {
            // Distinct keeps one entry per resource, even when the owner holds several locks on
            // it.
            var lockedEntities = GetLocksByOwner(frameId).ToList().Select(x => x.Resource).Distinct();
            var committedChanges = new CommittedChanges { Database = SvcExecutionContext.Current.DataProvider.Database, Changes = new List<DataChange>() };

            foreach (var item in lockedEntities)
            {
                // Only resources containing '@' are handled; the part before the first '@' is read
                // as the object id, so "1234@Plant" gives 1234.
                List<string> resources = item.Split('@').ToList();
                if (resources.Count > 1)
                {
                    // Going through double accepts text such as "1234.0"; the cast to long drops
                    // any fraction.
                    long oid = (long)Convert.ToDouble(resources.First());
                    if (SvcExecutionContext.Current.DataProvider.Exists(typeof(ILockableEntity), oid))
                    {
                        IEntity entity = SvcExecutionContext.Current.DataProvider.Open(typeof(ILockableEntity), oid);
                        if (entity != null)
                        {
                            // Records a ShowLock property change on the entity, passing false and
                            // true as the two values.
                            committedChanges.Changes.Add(new PropertyChange(entity, "ShowLock", false, true));
                            // The same CommittedChanges object is pushed after each addition, so
                            // each notification carries every change gathered so far in this call.
                            SvcExecutionContext.Current.ServiceHub.ClientNotificationPublisher.PushNotification(Guid.Empty, committedChanges);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The default scope is Frame, so a database-scope lock taken by LockForModification needs
        /// LockScope.Database passed explicitly.
        /// </summary>
        public static void ReleaseModificationLock(this Entity source, LockScope scope = LockScope.Frame)
        {
            SvcExecutionContext.Current.LockProvider.Unlock(source, scope, LockMode.ExclusiveWrite);
        }

        public static IEnumerable<ILock> GetMultipleLockInfo(Entity source)
        {
            return SvcExecutionContext.Current.LockProvider.GetLocks(source);
        }

        public static LockDetails GetLockInfo(this object source, string objectIdentifier)
        {
            // When the provider has no lock data for the source, only the generic message is set,
            // and User and ClientHost stay unset.
            ILock frameLock = SvcExecutionContext.Current.LockProvider.GetLockData(source);

            // An empty or whitespace database name gives "Global", otherwise the resolved name;
            // the lock's resource may overwrite this below.
            var lockDetails = new LockDetails
            {
                EntityIdentifier = objectIdentifier,
                DatabaseNamespace = SvcExecutionContext.Current.DataProvider.Database,
                SystemName = string.IsNullOrWhiteSpace(SvcExecutionContext.Current.DataProvider.Database) ? "Global" : SvcExecutionContext.Current.ServiceHub.SystemNameResolver(SvcExecutionContext.Current.DataProvider.Database)
            };

            if (frameLock == null)
            {
                string message = string.Format(CultureInfo.InvariantCulture, "The object {0} is currently locked by another user!\nPlease try again later.", objectIdentifier);
                lockDetails.Message = message;
                return lockDetails;
            }

            lockDetails.User = GetUserForLock(frameLock.Owner);
            lockDetails.ClientHost = GetClientHostForLock(frameLock.Owner);
            double remark;

            // Numeric remarks count as none: "Updating" gives "The object X is currently locked
            // for Updating.", while "42" or an empty remark gives "The object X is currently
            // locked."; both end with "Please try again later."
            lockDetails.Message = string.Format(
                CultureInfo.InvariantCulture,
                !string.IsNullOrEmpty(frameLock.Remarks) && !double.TryParse(frameLock.Remarks, out remark) ? "The object {0} is currently locked for {1}.\nPlease try again later." : "The object {0} is currently locked.\nPlease try again later.",
                objectIdentifier,
                frameLock.Remarks);

            var resource = ((Data.Lock)frameLock).Resource;

            // Only the segment after the first '@' is used: "1234@Plant" sends "Plant" to the
            // resolver, while "1234@" sets SystemName to "Database".
            if (resource != string.Empty && resource.Contains("@"))
            {
                var value = resource.Split('@')[1];
                lockDetails.SystemName = value != string.Empty ? SvcExecutionContext.Current.ServiceHub.SystemNameResolver(value) : "Database";
            }

            return lockDetails;
        }

        /// <summary>
        /// The owner is parsed as a Guid and looked up in the session manager; a non-Guid owner or
        /// no matching session gives an empty string, not null.
        /// </summary>
        public static string GetUserForLock(string owner)
        {
            Guid ownerAsGuid;
            IClientSession clientSession = null;

            if (Guid.TryParse(owner, out ownerAsGuid))
            {
                clientSession = SvcExecutionContext.Current.ServiceHub.SessionManager.GetOwner(ownerAsGuid);
            }

            if (clientSession != null)
            {
                return clientSession.User.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Follows GetUserForLock step for step but returns the session's client host name.
        /// </summary>
        public static string GetClientHostForLock(string owner)
        {
            Guid ownerAsGuid;
            IClientSession clientSession = null;

            if (Guid.TryParse(owner, out ownerAsGuid))
            {
                clientSession = SvcExecutionContext.Current.ServiceHub.SessionManager.GetOwner(ownerAsGuid);
            }

            if (clientSession != null)
            {
                return clientSession.ClientHostName;
            }

            return string.Empty;
        }
    }
}
