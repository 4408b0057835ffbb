/*
 * Stores one ITypeFilterEntityFactoryExtension handed to the constructor and exposes it through a
 * read-only property, alongside a freely settable Metadata object. The argument is not checked, so
 * null is stored as is.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.TopologyWorkArea
{
    /// <summary>
    /// Implements the <see cref="ITypeFilterEntityFactoryExtensionProvider"/> interface.
    /// </summary>
    public class DefaultTypeFilterEntityFactoryExtensionProvider : ITypeFilterEntityFactoryExtensionProvider
    {
        #region IClientExtension Members

        public JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions.IMetaExtension Metadata
        {
            get;
            set;
        }

        #endregion

        #region ITypeFilterEntityFactoryExtensionProvider Members
        public ITypeFilterEntityFactoryExtension TypeFilterEntityFactoryExtension
        {
            get;
            // The private setter means only the constructor can assign the extension.
            private set;
        }

        public DefaultTypeFilterEntityFactoryExtensionProvider(ITypeFilterEntityFactoryExtension typeFilterEntityFactoryExtension)
        {
            TypeFilterEntityFactoryExtension = typeFilterEntityFactoryExtension;
        }

        #endregion
    }
}
