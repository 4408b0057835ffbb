/*
 * Holds one UI context filter extension, given at construction and read-only afterwards, and
 * exposes it with a settable metadata object so it can be passed around as an
 * IUiContextFilterExtensionProvider.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{


public class DefaultUiContextFilterExtensionProvider : IUiContextFilterExtensionProvider
{
    #region Implementation of IClientExtension
        
    public IMetaExtension Metadata { get; set; }

    public IUiContextFilterExtension UiContextFilterExtension { get; private set; }

    public DefaultUiContextFilterExtensionProvider(IUiContextFilterExtension contextFilterExtension)
    {
        UiContextFilterExtension = contextFilterExtension;
    }
    #endregion
}
}
