using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Provides Frame Launcher Factory extension
    /// </summary>
    public interface IFrameLauncherFactoryExtensionProvider : IClientExtension
    {
        /// <summary>
        /// Gets the frame launcher factory extension
        /// </summary>
        IFrameLauncherFactoryExtension FrameLauncherFactoryExtension
        {
            // Extension point through which the frame launcher factory discovers this extension.
            get;
        }
    }
}
