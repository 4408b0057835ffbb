namespace JaldeMex.ProcessExpert.CachingBase
{
    /// <summary>Marks an object the client keeps in its cache of server objects.</summary>
    public partial interface ICachable
    {
        /// <summary>Raised when the cached object was deleted, so views showing it can let go of it.</summary>
        event System.EventHandler Deleted;
    }
}
