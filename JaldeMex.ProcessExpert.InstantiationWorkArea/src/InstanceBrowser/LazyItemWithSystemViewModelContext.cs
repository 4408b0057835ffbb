namespace JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Systems;

    /// <summary>
    /// Context of a lazy row of an instance browser: its model, frame and parent row, and the
    /// system browsed.
    /// </summary>
    public class LazyItemWithSystemViewModelContext : LazyItemWithParentViewModelContext
    {
        public PeSystem System { get; set; }
    }
}
