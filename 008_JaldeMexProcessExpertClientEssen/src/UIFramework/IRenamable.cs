namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Represents the behavior of an element that can be renamed.
    /// </summary>
    public interface IRenamable
    {
        /// <summary>
        /// Performs any required action for the renaming.
        /// </summary>
        /// <remarks>
        /// This action is typically a direct call to a service and then refresh.
        /// </remarks>
        void Rename();

        /// <summary>
        /// Determines whether this element can be renamed.
        /// </summary>
        /// <returns><b>true</b> if this element can be edited; otherwise, <b>false</b>.</returns>
        System.Tuple<bool, bool> CanRename();

        /// <summary>
        /// Cancels the renaming.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <remarks>
        /// This action is typically a call to a service and then refresh.
        /// </remarks>
        void CancelRename(string propertyName);

        /// <summary>
        /// Gets a value indicating whether this instance is being renamed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is being renamed; otherwise, <c>false</c>.
        /// </value>
        bool IsEditing { get; set; }

        /// <summary>
        /// Gets/Sets a value indicating wheather the renaming operation has to be cancelled or not.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is has to be cancelled; otherwise, <c>false</c>.
        /// </value>
        bool CancelEditing { get; set; }
    }
}
