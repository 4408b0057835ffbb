namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// The delays (in milliseconds) of a deferred property change, by what the change is.
    /// </summary>
    public static class ViewModelUpdateEventSeverity
    {
        /// <summary>
        /// A formatting refresh only: the debounce interval the view models give.
        /// </summary>
        public const int Formatting = 10;
    }
}
