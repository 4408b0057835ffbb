namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions
{
    /// <summary>
    /// Interface to provide basic definition for UI extensibility framework.
    /// </summary>
    public interface IClientExtension
    {
        /// <summary>
        /// Gets or sets the metadata information.
        /// </summary>
        IMetaExtension Metadata { get; set; }
    }
}
