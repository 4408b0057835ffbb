namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions
{
    /// <summary>
    /// Factory that the manager calls to obtain an extension instance.
    /// </summary>
    public interface IExtensionProvider
    {
        /// <summary>
        /// Gets a instance of Client Extension. 
        /// </summary>
        /// <returns>
        /// An instance of the extension for manager to host.
        /// </returns>
        IClientExtension GetExtensionInstance();
    }
}
