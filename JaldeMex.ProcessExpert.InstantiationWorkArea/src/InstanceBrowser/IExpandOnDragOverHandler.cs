namespace JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser
{
    /// <summary>
    /// A row of a browser that expands when an item is dragged over it for a while.
    /// </summary>
    public interface IExpandOnDragOverHandler
    {
    }
}
