using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Provides Graphic Design Factory extension.
    /// </summary>
    public interface IGraphicDesignFactoryExtensionProvider : IClientExtension
    {
        /// <summary>
        /// Gets the graphic design factory extension.
        /// </summary>
        IGraphicDesignFactoryExtension GraphicDesignFactoryExtension
        {
            // Extension point through which the graphic design factory discovers this extension.
            get;
        }
    }
}
