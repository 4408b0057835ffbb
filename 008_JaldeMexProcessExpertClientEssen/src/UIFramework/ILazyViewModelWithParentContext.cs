namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Lazy implementation of <see cref="IViewModelContext"/>
    /// </summary>
    /// <remarks>
    /// This interface is needed to support a common resource location binding for both static and dynamic parents callback functions.
    /// <br/>
    /// This is in response to FR-4233 where resource location bindings need to also support dynamic hierarchical folder structures
    /// whose callback functions are called by the <see cref="ILazyParentViewModel"/> and not by an <see cref="IViewModelContext"/>
    /// </remarks>
    public interface ILazyViewModelWithParentContext : IViewModelContext
    {
        /// <summary>
        /// Get/set the parent context
        /// </summary>
        ILazyParentViewModel Parent { get; set; }
    }
}
