namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// A lazy parent is the items controller of its children: it sorts and filters them.
    /// </summary>
    public partial interface ILazyParentViewModel : IItemsController
    {
    }
}
