using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.Repository;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
    /// <summary>
    /// Class for <see cref="ContentReference"/> representation for use in a view model
    /// </summary>
    public class ContentReferenceViewModel : ViewModelBase, IContentViewModel, IContextualHelpProvider
    {
        #region IContentViewModel implementations

        /// <summary>
        /// Gets the identifier of the content referenced by the given <see cref="ContentReference"/> 
        /// </summary>
        public string ContentName { get; private set; }

        /// <summary>
        /// Gets a value indicating if the referenced content is <see cref="GlobalContent"/> 
        /// </summary>
        public bool IsContentGlobal { get; private set; }

        #endregion

        /// <summary>
        /// The content reference and its Content must be non-null; both values are read once here
        /// and never refreshed.
        /// </summary>
        public ContentReferenceViewModel(ContentReference contentReference, IViewFrame frame)
            : base(contentReference, frame)
        {
            ContentName = contentReference.Content.Identifier;
            // True only when the referenced content is a GlobalContent; any other content type
            // shows as not shared.
            IsContentGlobal = contentReference.Content is GlobalContent;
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
            // Uses the same help topic as LocalContentViewModel, so both content kinds open one
            // page.
            return new HelpContext("PE.EditPageVMEditor", false, "");
        }
    }
}
