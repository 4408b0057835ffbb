using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Vjc.Client.Resources;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    /// <summary>
    /// Class to provide Help context for PageProperties
    /// </summary>
    public class PagePropertiesViewModel : ContainerPropertiesViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PagePropertiesViewModel"/> class.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public PagePropertiesViewModel(IViewModel viewModel) : base(viewModel)
        {
        }

        /// <summary>
        /// Check whether this instance can handle.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>
        ///   <c>true</c> if this instance can handle; otherwise, <c>false</c>.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The answer does not depend on the item or context, so this provider accepts every
            // help request that reaches it.
            return true;
        }

        /// <summary>
        /// Provides the help context for the page properties
        /// </summary>
        /// <param name="item">Current item</param>
        /// <param name="invokeContext">Invoke context</param>
        /// <returns>Help context for current item</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The same fixed page-property help key is always returned, and the item and context
            // are ignored.
            return new HelpContext("PE.PageProperty", false, string.Empty);
        }
    }
}
