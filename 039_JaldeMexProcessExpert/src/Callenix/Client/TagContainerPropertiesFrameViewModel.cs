namespace JaldeMex.ProcessExpert.Vjc.Client
{
    using ClientEssentials.UIFramework;
    using ProjectWorkArea.Explorer;

    /// <summary>
    /// The TagContainerPropertiesFrameViewModel.
    /// </summary>
    public class TagContainerPropertiesFrameViewModel : ContainerPropertiesViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// Determines whether this instance can handle the specified contextual help item.
        /// </summary>
        /// <param name="item">The contextual help item for which to request context information.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>
        ///   <c>true</c> if this instance can handle the specified item; otherwise, <c>false</c>.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Accepts every help request so the tag container topic is always shown for this
            // frame.
            return true;
        }

        /// <summary>
        /// Gets the help context related to the specified contextual help item.
        /// </summary>
        /// <param name="item">The contextual help item for which to request context information.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>A help context string for the specified <paramref name="item" />; or null, if there is no information available.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
          return new HelpContext("PE.TagContainerProperties", false);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TagContainerPropertiesFrameViewModel" /> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public TagContainerPropertiesFrameViewModel(IViewModel viewModel) : base(viewModel)
        {
        }
    }

}
