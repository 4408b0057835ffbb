namespace JaldeMex.ProcessExpert.CommonResources.Enums
{
    /// <summary>
    /// Places of the shared commands within their context menu category.
    /// </summary>
    public enum ContextMenuOrder
    {
        Copy = 1,
        Properties = 3
    }
}
