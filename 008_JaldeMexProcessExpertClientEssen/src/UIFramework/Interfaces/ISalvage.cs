namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Interfaces
{
    /// <summary>
    /// interface to save changes
    /// </summary>
    public interface ISalvage
    {
        /// <summary>
        /// Gets or sets a value indicating whether this UnsavedChanges exists.
        /// </summary>
        bool IsUnsavedChanges { get; set; }
    }
}
