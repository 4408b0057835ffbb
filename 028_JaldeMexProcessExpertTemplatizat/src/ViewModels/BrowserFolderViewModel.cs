/*
 * Presents a Group model as a folder node in the template browser tree. The constructor wraps the
 * group's Children in a BrowserCollectionAdapter and forwards the adapter's ItemDeleted event to
 * the owning browser view model. CleanUpmanagedResources detaches that handler and disposes the
 * adapter. Identifier and GraphicDesign are read live from the model and frame rather than stored.
 * The help-context methods pick a help topic from the active editor, then from the help request's
 * source.
 */
using System.Collections.Specialized;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Editors.InterfaceEditor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Editors.FacetEditor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Model representing a Folder
    /// </summary>
    public class BrowserFolderViewModel : BrowserItemViewModel, IContextualHelpProvider
    {
        #region Private members

        private bool isvisible;
        private BrowserCollectionAdapter collectionAdapter;
        private bool isExpanded;

        #endregion

        #region Public properties

        /// <summary>
        /// Children Collection
        /// </summary>
        [RaisePropertyChanged]
        public BrowserCollectionAdapter CollectionAdapter
        {
            get { return collectionAdapter; }
            private set
            {
                // The equality check keeps the property-changed event from firing when the same
                // adapter is assigned again.
                if (collectionAdapter != value)
                {
                    collectionAdapter = value;
                    this.RaiseViewModelPropertyChanged("CollectionAdapter");
                }
            }
        }

        /// <summary>
        /// Gets the Identifier
        /// </summary>
        /// <value>The identifier.</value>
        public override string Identifier
        {
            get
            {
                // Model must be a Group here; any other model type makes this cast throw
                // InvalidCastException.
                return ((Group)Model).Identifier;
            }
        }

        /// <summary>
        /// Gets the GraphicDesign
        /// </summary>
        /// <value>The graphic design.</value>
        public override GraphicDesign GraphicDesign
        {
            get
            {
                // Resolved on every read, so a design change made through the frame's graphics is
                // seen without any refresh here.
                return Frame.ContextInfo.ViewFrame.Content.Graphics.GetGraphicDesign(Model);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is visible.
        /// </summary>
        /// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
        public bool IsVisible
        {
            get
            {
                return isvisible;
            }
            set
            {
                // Notifies only on a real change, so setting the same visibility twice raises a
                // single event.
                if (isvisible != value)
                {
                    isvisible = value;
                    this.RaiseViewModelPropertyChanged("IsVisible");
                }
            }
        }

        /// <summary>
        /// Expander property binded to TreeViewItem.IsExpanded property.
        /// </summary>
        [RaisePropertyChanged]
        public override bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded != value)
                {
                    isExpanded = value;
                    this.RaiseViewModelPropertyChanged("IsExpanded");
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowserFolderViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="browserViewModel">The browser view model.</param>
        public BrowserFolderViewModel(object model, IViewFrame frame, BaseBrowserViewModel browserViewModel) : base(model, frame, browserViewModel)
        {
            // Needs a non-null browser view model, whose CollectionViewModelGenerated is passed
            // in, and a Group whose Children implements INotifyCollectionChanged; otherwise this
            // line throws.
            CollectionAdapter = new BrowserCollectionAdapter(Frame, (INotifyCollectionChanged)((Group)Model).Children, BrowserViewModel, null, BrowserViewModel.CollectionViewModelGenerated);
            // Deletions inside this folder reach the browser through this handler;
            // CleanUpmanagedResources removes it again.
            CollectionAdapter.ItemDeleted += BrowserViewModel.ItemDeleted;
        }

        #endregion

        /// <summary>
        /// Unsubscribes to events and cleans up any unmanaged resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Detaches the constructor's handler before disposing the adapter, and only then runs
            // the base cleanup.
            CollectionAdapter.ItemDeleted -= BrowserViewModel.ItemDeleted;
            CollectionAdapter.Dispose();
            base.CleanUpmanagedResources();
        }

        #region IContextualHelpProvider members

        /// <get>Contextual help context</get>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The editor checks come first, so inside an interface or facet editor their topic
            // wins even when the request comes from a TemplateBrowser.
            if (Context.Editor is InterfaceEditorViewModel)
            {
                return new HelpContext("GT.IE.TemplateBrowserPane");
            }
            if (Context.Editor is FacetEditorViewModel)
            {
                return new HelpContext("GT.FE.TemplateBrowserPane");
            }
            // A null item skips the source check and falls through to the composite editor topic.
            if (item != null)
            {
                var browser = item.Source as TemplateBrowser;
                if (browser != null)
                {
                    return new HelpContext("GT.ReplaceDialog");
                }
            }
            // Fallback for any other editor, and for sources that are not a TemplateBrowser.
            return new HelpContext("GT.CE.TemplateBrowserPane"); 
        }

        /// <get>Specify whether this provider can handle incoming help item</get>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Only claims requests that carry no specific help item, leaving those that do to
            // other providers.
            return (item.HelpItem == null);
        }

        #endregion
    }
}
