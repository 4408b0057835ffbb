/*
 * Registers, through its attribute, a provider whose extensions are ApplicationExtension objects.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.InstantiationWorkArea.EditInstance;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.EditInstance
{
    [ClientExtensionProviderAttribute("ManageApplicationExtensionProvider", "Project", typeof(IApplicationManagerSupport))]
    public class ManageApplicationExtensionProvider : IExtensionProvider
    {
        /// <summary>
        /// Each call returns a new ApplicationExtension, so no instance is shared.
        /// </summary>
        public IClientExtension GetExtensionInstance()
        {
            return new ApplicationExtension();
        }
    }
    
}
