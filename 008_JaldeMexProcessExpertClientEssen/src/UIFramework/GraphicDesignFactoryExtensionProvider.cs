/*
 * Supplies graphic design factory extensions. GraphicDesignExtensionProvider creates a new T
 * through its parameterless constructor on each GetExtensionInstance call and wraps it in a
 * DefaultGraphicDesignFactoryExtensionProvider. That wrapper keeps the extension read-only next to
 * a settable Metadata.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    public class GraphicDesignExtensionProvider<T> : IExtensionProvider where T : IGraphicDesignFactoryExtension, new()
    {
        #region Implementation of IClientExtension

        public IClientExtension GetExtensionInstance()
        {
            // Each call yields a fresh extension and a fresh wrapper; Metadata is not set here, so
            // it stays null.
            return new DefaultGraphicDesignFactoryExtensionProvider(new T());
        }

        #endregion
    }

    public class DefaultGraphicDesignFactoryExtensionProvider : IGraphicDesignFactoryExtensionProvider
    {
        #region Implementation of IClientExtension

        public IMetaExtension Metadata { get; set; }

        public IGraphicDesignFactoryExtension GraphicDesignFactoryExtension { get; private set; }
        #endregion

        #region IGraphicDesignFactoryExtensionProvider Interface Implementation

        public DefaultGraphicDesignFactoryExtensionProvider(IGraphicDesignFactoryExtension graphicalDesignFactoryExtension)
        {
            GraphicDesignFactoryExtension = graphicalDesignFactoryExtension;
        }
        #endregion
    }
}
