using System;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Model representing a TreeView Node
    /// </summary>
    public abstract class BrowserItemViewModel : InteractiveViewModelBase, IContextualizedObject, IDesignedObject
    {
        #region Private members

        /// <summary>
        /// Items are created without a browser; the setter raises change notification when one is
        /// set later.
        /// </summary>
        private BaseBrowserViewModel browserViewModel;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public virtual string Identifier { get; set; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>The version.</value>
        public virtual Version Version { get; set; }

        /// <summary>
        /// Gets the version value.
        /// </summary>
        /// <value>The version value.</value>
        public virtual string VersionValue { get; set; }

        /// <summary>
        /// Gets the browser path.
        /// </summary>
        /// <value>The path.</value>
        public virtual string Path { get; set; }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public virtual string Type { get; set; }

        /// <summary>
        /// Gets the subtype.
        /// </summary>
        /// <value>The subtype.</value>
        public virtual string Subtype { get; set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public virtual string Description { get; set; }

        /// <summary>
        /// Gets the graphic design.
        /// </summary>
        /// <value>The graphic design.</value>
        public virtual GraphicDesign GraphicDesign { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is last version.
        /// </summary>
        /// <value><c>true</c> if this instance is last version; otherwise, <c>false</c>.</value>
        public virtual bool IsLastVersion { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is supported.
        /// </summary>
        /// <value><c>true</c> if this instance is supported; otherwise, <c>false</c>.</value>
        public virtual bool IsSupported { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is an interface.
        /// </summary>
        /// <value><c>true</c> if this instance is an interface; otherwise, <c>false</c>.</value>
        public virtual bool IsInterface { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is a facet.
        /// </summary>
        /// <value><c>true</c> if this instance is a facet; otherwise, <c>false</c>.</value>
        public virtual bool IsFacet { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is a composite.
        /// </summary>
        /// <value><c>true</c> if this instance is a composite; otherwise, <c>false</c>.</value>
        public virtual bool IsComposite { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is approved.
        /// </summary>
        /// <value><c>true</c> if this instance is approved; otherwise, <c>false</c>.</value>
        public virtual bool IsApproved { get; set; }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <value>The state.</value>
        public virtual string State { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is in use.
        /// </summary>
        /// <value><c>true</c> if this instance is in use; otherwise, <c>false</c>.</value>
        public virtual bool InUse { get; set; }

        /// <summary>
        /// Expander property binded to TreeViewItem.IsExpanded property.
        /// </summary>
        public virtual bool IsExpanded { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is a folder.
        /// </summary>
        /// <value><c>true</c> if this instance is a folder; otherwise, <c>false</c>.</value>
        public bool IsFolder
        {
            get
            {
                // This is true only for folders; templates and other derived nodes return false.
                return (this is BrowserFolderViewModel);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is external context.
        /// </summary>
        /// <value><c>true</c> if this instance is external context; otherwise, <c>false</c>.</value>
        public bool IsExternalContext
        {
            get
            {
                // This must stay consistent with Context, which casts unconditionally and throws
                // when this returns true.
                return (!(Frame.ContextInfo is TemplatizationContext));
            }
        }

        /// <summary>
        /// Gets the context.
        /// </summary>
        /// <value>The context.</value>
        public TemplatizationContext Context
        {
            get
            {
                // A direct cast, so it throws InvalidCastException outside a templatization
                // context. Check IsExternalContext first.
                return (TemplatizationContext)Frame.ContextInfo;
            }
        }

        /// <summary>
        /// Gets or sets the browser view model
        /// </summary>
        [RaisePropertyChanged]
        public BaseBrowserViewModel BrowserViewModel
        {
            get { return browserViewModel; }
            set
            {
                if (browserViewModel != value)
                {
                    browserViewModel = value;
                    this.RaiseViewModelPropertyChanged("BrowserViewModel");
                }
            }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BrowserItemViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="browserViewModel">The browser view model.</param>
        protected BrowserItemViewModel(object model, IViewFrame frame, BaseBrowserViewModel browserViewModel) : base(model, frame)
        {
            BrowserViewModel = browserViewModel;
        }

        #endregion
    }
}
