namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{

    /// <summary>
    /// Extra information needed for viewmodel construction.
    /// </summary>
    public class LazyItemConstructionInfo : IExtraConstructionStateInfo
    {
        /// <summary>
        /// Gets or sets the lazy View Model Context with parent used while creating View Model instance.
        /// </summary>
        /// <value>The lazy View Model Context with parent.</value>
        public ILazyViewModelWithParentContext LazyViewModelContextWithParent { get; set; }
    }
}
