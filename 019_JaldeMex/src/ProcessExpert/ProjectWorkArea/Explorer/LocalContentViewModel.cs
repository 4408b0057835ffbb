using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.Repository;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    /// <summary>
    /// Class for <see cref="LocalContent"/> representation for use in view model
    /// </summary>
    public class LocalContentViewModel : ViewModelBase, IContentViewModel, IContextualHelpProvider
    {
        #region IContentViewModel implementations

        /// <summary>
        /// Gets the identifier of the given <see cref="LocalContent"/> 
        /// </summary>
        public string ContentName { get; private set; }

        /// <summary>
        /// Gets a value indicating if the the given <see cref="LocalContent"/> is <see cref="GlobalContent"/> 
        /// </summary>
        public bool IsContentGlobal { get; private set; }
        #endregion

        /// <summary>
        /// The local content must be non-null; its identifier is read once here and not refreshed
        /// after renaming.
        /// </summary>
        public LocalContentViewModel(LocalContent localContent, IViewFrame frame)
            : base(localContent, frame)
        {
            ContentName = localContent.Identifier;
            // Local content is always shown as not shared, so no type check is needed here as in
            // the reference view model.
            IsContentGlobal = false;
        }

        /// <summary>
        /// Check whether the view model is able to handle the given help.
        /// </summary>
        /// <param name="item">The contextual help displayed on invocation.</param>
        /// <param name="invokeContext">The help system's invocation context.</param>
        /// <returns>
        /// <c>true</c> - if the view model is able to handle the help. 
        /// <c>false</c> - if the view model is not able to handle the help.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Accepts every help request regardless of the item or context given.
            return true;
        }

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="item">The contextual help displayed on invocation.</param>
        /// <param name="invokeContext">The help system's invocation context.</param>
        /// <returns>Help Context</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Uses the same help topic as ContentReferenceViewModel, so both content kinds open
            // one page.
            return new HelpContext("PE.EditPageVMEditor", false, "");
        }
    }
}
