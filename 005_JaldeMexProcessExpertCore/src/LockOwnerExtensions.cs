using System.Collections.Generic;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Locking;

namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// The locking helpers the parts call as extension methods: a lock's owner (a session Guid) read
    /// as the user and the client host holding the lock, as the lock messages name them; an entity's
    /// locks.
    /// </summary>
    public static class LockOwnerExtensions
    {
        public static string GetUserForLock(this string owner)
        {
            return LockingExtension.GetUserForLock(owner);
        }

        public static string GetClientHostForLock(this string owner)
        {
            return LockingExtension.GetClientHostForLock(owner);
        }

        /// <summary>Every lock held on the entity.</summary>
        public static IEnumerable<ILock> GetMultipleLockInfo(this Entity source)
        {
            return LockingExtension.GetMultipleLockInfo(source);
        }
    }
}
