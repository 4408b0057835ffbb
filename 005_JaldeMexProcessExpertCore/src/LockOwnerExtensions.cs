namespace JaldeMex.ProcessExpert.Core
{
    /// <summary>
    /// A lock's owner (a session Guid) read as the user and the client host holding the lock, as the
    /// lock messages name them.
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
    }
}
