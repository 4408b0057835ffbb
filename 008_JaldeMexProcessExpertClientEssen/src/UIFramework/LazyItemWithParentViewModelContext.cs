namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// <para>Context containing view Model references. Used while creating a View Model.</para>
    /// </summary>
    public class LazyItemWithParentViewModelContext : ViewModelContext, ILazyViewModelWithParentContext, IViewModelContext
    {
        /// <summary>
        /// The parent view model instance.
        /// </summary>
        /// <value>The parent view model instance.</value>
        public ILazyParentViewModel Parent { get; set; }
    }
}
