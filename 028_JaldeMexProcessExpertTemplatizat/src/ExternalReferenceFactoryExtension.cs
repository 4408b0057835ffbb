namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    using ClientEssentials.UIFramework.Extensions;
    using TemplatizationWorkArea.ViewModels.ExternalReferences;

    /// <summary>
    /// the class <see cref="ExternalReferenceFactoryExtension"/>
    /// </summary>
    [ClientExtensionProvider("ExternalReferenceFactoryExtension", "Templatization", typeof(ExternalReferencesViewModel))]
    public class ExternalReferenceFactoryExtension : IExtensionProvider
    {
        /// <summary>
        /// the method <see cref="GetExtensionInstance"/> is responsible to
        /// Gets extension instance
        /// </summary>
        /// <returns>
        /// return the extension  instance
        /// </returns>
        public IClientExtension GetExtensionInstance()
        {
            // A new provider is created on every call, so each one starts with only the default
            // Data.Entity mapping.
            return new ExternalReferenceDefaultProvider();
        }
    }
}
