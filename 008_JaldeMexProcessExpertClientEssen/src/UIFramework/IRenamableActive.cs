namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Represents the behavior of an element that can be renamed
    /// </summary>
    public interface IRenamableActive
    {
        /// <summary>
        /// Gets a value indicating whether this instance is renaming active.
        /// </summary>
        /// <value>
        /// true if this instanch is renaming active; otherwise, false.
        /// </value>
        bool IsRenameActive { get; set; }
    }
}
