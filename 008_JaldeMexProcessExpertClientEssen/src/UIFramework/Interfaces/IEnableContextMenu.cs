namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Interfaces
{
	/// <summary>
	/// interface to enable context menu
	/// </summary>
    public interface IEnableContextMenu
    {
        /// <summary>
        /// Gets or sets a value indicating whether [context menu is enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [context menu is enabled]; otherwise, <c>false</c>.
        /// </value>
        bool EnableContextMenu { get; set; }
    }
}
