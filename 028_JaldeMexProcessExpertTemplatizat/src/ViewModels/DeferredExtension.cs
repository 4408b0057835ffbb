namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System;
    using System.Globalization;
    using ClientEssentials.UIFramework;
    using ProcessExpert.Utilities;
    using ViewModels.Contracts;
    using Context;
    using Templatization;

    /// <summary>
    /// Extension to <see cref="Deferred"/> and <see cref="DeferredPort"/>.
    /// </summary>
    public partial class DeferredExtension : ViewModelBase, IGraphDependencyObject
    {
        #region Fields 

        /// <summary>
        /// Parent block where the deferred is place.
        /// </summary>
        private Element block;

        /// <summary>
        /// Instance of context.
        /// </summary>
        private readonly BaseTemplateEditorContext context;

        /// <summary>
        /// Represents the deferred as Element.
        /// </summary>
        private readonly Element deferred;

        /// <summary>
        /// Represents the action to update the explorer.
        /// </summary>
        private readonly Action<object> updateAction;

        #endregion Fields 

        #region Properties 
        /// <summary>
        /// Gets the deferrable path.
        /// </summary>
        /// <value>
        /// The deferrable path.
        /// </value>
        public string DeferrablePath
        {
            get 
            {
                // Separators are trimmed before the block prefix is joined, so the result has
                // exactly one separator. For example, block "B" and path "\p\" give "B\p".
                var path = AutoBoundedExtension.GetRelativePath(this.deferred, this.context).Trim('\\');
                if (this.block != null)
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", this.block.Identifier, path);
                }

                // Without a parent block, the bare identifier is used and the relative path is
                // ignored.
                return this.deferred.Identifier;
            }
        }

        /// <summary>
        /// Gets the DisplayName.
        /// </summary>
        public string DisplayName
        {
            // The dynamic access requires the element to expose Alias at runtime; it works for
            // both Deferred and DeferredPort.
            get { return string.IsNullOrEmpty(((dynamic)this.deferred).Alias) ? this.DeferrablePath : ((dynamic)this.deferred).Alias; }
        } 

        #endregion Properties 

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DeferredExtension" /> class.
        /// </summary>
        /// <param name="deferredElement">Represents the block deferred.</param>
        /// <param name="context">The context.</param>
        /// <param name="updatedProcess">The updated process.</param>
        public DeferredExtension(Element deferredElement, BaseTemplateEditorContext context, Action<object> updatedProcess)
            : base(deferredElement)
        {
            this.deferred = deferredElement;
            this.context = context;
            this.updateAction = updatedProcess;

            this.RegisterBlock();
        }

        #endregion Constructors

        #region Methods 

        /// <summary>
        /// Called on the code changing event for the current model ensuring it has a valid name.
        /// </summary>
        /// <param name="code">The code requested.</param>
        public void OnModelCodeChanged(string code)
        {
            // The parent block is re-resolved first, because a code change can move or detach the
            // deferred element. Without a block, nothing is updated.
            this.RegisterBlock();
            if (this.block == null)
            {
                return;
            }

            this.UpdateDisplayName();
            // After the name refresh, this object is removed from the context's binding dependency
            // registrations.
            this.context.UnregisterBindingDependencyObject(this);
        }

        /// <summary>
        /// Updates the DisplayName.
        /// </summary>
        private void UpdateDisplayName()
        {
            this.RaiseViewModelPropertyChanged("DisplayName");
            if (this.updateAction != null)
            {
                this.updateAction(this);
            }
        }

        /// <inheritdoc />
        protected override void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only identifier and alias changes affect DisplayName, so other model changes do not
            // trigger explorer updates.
            if (e.PropertyName == "Identifier" || e.PropertyName == "Alias")
            {
                this.UpdateDisplayName();
            }

            base.OnModelPropertyChanged(sender, e);
        } 

        #endregion Methods
    }
}
