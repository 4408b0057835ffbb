namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Recycling mode of the view frame's life time.
    /// </summary>
    public enum RecyclingMode
    {
        /// <summary>
        /// Remove unused object rows when getting off screen.
        /// </summary>
        Cleanup,

        /// <summary>
        /// Reset the viewmodels residing in the grid and use them again.
        /// </summary>
        Reuse
    }
}
