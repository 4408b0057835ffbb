using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Client Extension for view model factory extensions
    /// </summary>
    public class DefaultViewModelFactoryExtensionProvider : IViewModelFactoryExtensionProvider, IClientExtension
    {
        /// <summary>
        /// Gets or sets the metadata.
        /// </summary>
        /// <value>The metadata.</value>
        public IMetaExtension Metadata { get; set; }

        /// <summary>
        /// Gets the ViewModel factory extension.
        /// </summary>
        /// <value>The view model factory extension.</value>
        public IViewModelFactoryExtension ViewModelFactoryExtension { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultViewModelFactoryExtensionProvider"/> class.
        /// </summary>
        /// <param name="viewModelFactoryExtension">The view model factory extension.</param>
        public DefaultViewModelFactoryExtensionProvider(IViewModelFactoryExtension viewModelFactoryExtension)
        {
            // A separate holder exposes the factory extension and the Metadata the host assigns.
            ViewModelFactoryExtension = viewModelFactoryExtension;
        }
    }
}
