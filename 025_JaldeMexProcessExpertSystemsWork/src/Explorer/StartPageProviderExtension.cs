/*
 * Registers, through its ClientExtensionProvider attribute, a provider under the
 * "EngineeringClientStartPageProvider" and "Systems" keys that returns a new
 * EngineeringClientStartPageProvider on every call.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    [ClientExtensionProvider("EngineeringClientStartPageProvider", "Systems", typeof(GuiManager))]
    public class StartPageProviderExtension : IExtensionProvider
    {
        #region IExtensionProvider Members

        public IClientExtension GetExtensionInstance()
        {
            return new EngineeringClientStartPageProvider();
        }

        #endregion
    }
}
