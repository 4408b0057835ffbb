namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Common interface for all View Model objects that can be identified by their relation with a  results tree item.
    /// This is used by the tree item context menu handling.
    /// </summary>
    public interface IViewModel
    {
        /// <summary>
        /// Gets the item model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        object Model { get; }

        /// <summary>
        /// Gets the frame.
        /// </summary>
        IViewFrame Frame { get; }
    }
}
