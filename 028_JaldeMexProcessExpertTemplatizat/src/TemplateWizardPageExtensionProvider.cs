namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    using System;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Extensions;

    /// <summary>
    /// Implementation of the TemplateWizardPageExtensionProvider
    /// </summary>
    public class TemplateWizardPageExtensionProvider : IViewModelFactoryExtensionProvider
    {
        /// <summary>
        /// Gets the view model factory extension.
        /// </summary>
        /// <value>
        /// The view model factory extension.
        /// </value>
        public IViewModelFactoryExtension ViewModelFactoryExtension
        {
            get
            {
                // This provider supplies no factory extension, so any read of this property
                // throws.
                throw new NotSupportedException("No view model factory extension is provided.");
            }
        }

        /// <summary>
        /// Gets or sets the metadata.
        /// </summary>
        /// <value>
        /// The metadata.
        /// </value>
        public IMetaExtension Metadata { get; set; }
    }
}
