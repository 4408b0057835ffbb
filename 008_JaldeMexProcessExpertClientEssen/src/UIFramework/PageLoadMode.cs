namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Determines pageloading mode of a paging collection.
    /// </summary>
    public enum PageLoadMode
    {
        /// <summary>
        /// Indicates that the current page contains data from the latest refreshed of lazy objects.
        /// </summary>
        Current,

        /// <summary>
        /// Indicates that the current page will come from the paging engine itself and will occur in the most 
        /// futuristics scenario as possible when TFS is activated and the current page load of data still needs to
        /// get recalculated.
        /// </summary>
        Futuristic
    }
}
