using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// The default content context of a view frame.
    /// </summary>
    public class DefaultFrameContext : ObservableViewModelBase, IContentContext
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultFrameContext"/> class.
        /// </summary>
        /// <param name="viewFrame">The owning view frame.</param>
        public DefaultFrameContext(IViewFrame viewFrame)
        {
            // The attribute dictionary starts out empty; ViewFrame is stored as given.
            ViewFrame = viewFrame;
            Attributes = new Dictionary<string, object>();
        }

        /// <summary>
        /// Gets the owning view frame.
        /// </summary>
        public IViewFrame ViewFrame { get; private set; }

        /// <summary>
        /// Gets the root object of the frame content.
        /// </summary>
        public object Aggregate
        {
            get
            {
                // Reads through the frame on every access, so it needs ViewFrame and its Content
                // to be set.
                return ViewFrame.Content.FrameContentRoot;
            }
        }

        /// <summary>
        /// Gets or sets the view model of the aggregate.
        /// </summary>
        public ViewModelBase AggregateViewModel { get; set; }

        /// <summary>
        /// Gets the context attributes.
        /// </summary>
        public Dictionary<string, object> Attributes { get; private set; }

        /// <summary>
        /// Clean up for instance members.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // The frame reference is dropped before the base cleanup runs, and Aggregate cannot be
            // used after cleanup.
            ViewFrame = null;
            base.CleanUpmanagedResources();
        }
    }
}
