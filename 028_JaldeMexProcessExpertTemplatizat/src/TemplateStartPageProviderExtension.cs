namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

    /// <summary>
    /// the class <see cref="TemplateStartPageProviderExtension"/> is defines the TemplateStartPageProviderExtension
    /// </summary>
    [ClientExtensionProvider("EngineeringClientTemplateStartPageProvider", "Templatization", typeof(GuiManager))]
    public class TemplateStartPageProviderExtension : IExtensionProvider
    {
        /// <summary>
        /// the method <see cref="GetExtensionInstance" /> is responsible to
        /// gets extenstion instance
        /// </summary>
        /// <returns>
        /// returns the IClientExtension
        /// </returns>
        public IClientExtension GetExtensionInstance()
        {
            // A new start-page provider is created on every call; no state is shared between
            // instances.
            return new EngineeringClientTemplateStartPageProvider();
        }
    }
}
