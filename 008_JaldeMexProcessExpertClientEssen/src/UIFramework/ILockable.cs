namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Represents an element whose screen can be locked.
    /// </summary>
    public interface ILockable
    {
        /// <summary>
        /// Gets or sets a value indicating whether the screen is locked.
        /// </summary>
        bool IsScreenLocked { get; set; }

        /// <summary>
        /// Gets or sets the text shown while the screen is locked.
        /// </summary>
        string LockText { get; set; }
    }
}
