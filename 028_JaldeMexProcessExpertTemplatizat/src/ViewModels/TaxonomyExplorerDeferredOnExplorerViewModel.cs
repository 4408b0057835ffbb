using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Deferred port on Taxonomy Explorer.
    /// </summary>
    public class TaxonomyExplorerDeferredOnExplorerViewModel : TaxonomyExplorerItemViewModel
    {
        /// <summary>
        /// Gets the deferred port model.
        /// </summary>
        /// <value>The deferred port.</value>
        public DeferredPort Model { get { return (DeferredPort)base.Model; } }

        /// <summary>
        /// Gets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
        public override string NameToShow
        {
            get
            {
                // An alias on the port takes priority; the transient identifier is shown only when
                // the alias is null or empty.
                if (!string.IsNullOrEmpty(Model.Alias))
                {
                    return Model.Alias;
                }
                return transientIdentifier;
            }
        }

        /// <summary>
        /// Set from outside through SetNameToShow; it stays null until then, so NameToShow can be
        /// null for a port without an alias.
        /// </summary>
        private string transientIdentifier;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaxonomyExplorerDeferredOnExplorerViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="viewFrame">The view frame.</param>
        /// <param name="isConstant">if set to <c>true</c> [is constant].</param>
        /// <param name="owner">The owner.</param>
        public TaxonomyExplorerDeferredOnExplorerViewModel(DeferredPort model, IViewFrame viewFrame, bool isConstant, TaxonomyExplorerOwnerViewModel owner)
            : base(model, viewFrame, isConstant, owner)
        {
        }

        /// <summary>
        /// Called when OnInitialize is triggered.
        /// </summary>
        protected override void OnInitialize()
        {
            GraphicDesign = Context.GetGraphicDesign(Model);
        }

        /// <summary>
        /// Sets the name to show.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetNameToShow(string value)
        {
            transientIdentifier = value;
            // Raised by hand because NameToShow has no setter that would notify bindings.
            RaiseViewModelPropertyChanged("NameToShow");
        }
    }
}
