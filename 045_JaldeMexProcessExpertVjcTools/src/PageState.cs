namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    /// <summary>
    /// The current state of the page object which corresponds to a currently open page
    /// </summary>
    public enum PageState
    {
        /// <summary>
        /// The project file was not created
        /// </summary>
        NotCreated = 0,

        /// <summary>
        /// The project file exists, but no page is open
        /// </summary>
        Closed = 1,

        /// <summary>
        /// A page is currently open.
        /// </summary>
        Open = 2,

        /// <summary>
        /// The page file does not exist.
        /// </summary>
        DoesNotExist = NotCreated,
    }
}
