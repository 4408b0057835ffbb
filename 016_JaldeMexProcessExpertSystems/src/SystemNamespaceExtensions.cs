namespace JaldeMex.ProcessExpert.Systems
{
    /// <summary>A database name (a system's namespace) read as the system it stores.</summary>
    public static class SystemNamespaceExtensions
    {
        /// <summary>The system with this namespace, or null.</summary>
        public static PeSystem GetSystemFromNamespace(this string systemNamespace)
        {
            return Helper.GetSystemFromNamespace(systemNamespace);
        }
    }
}
