namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    using System.Linq;  
    using ProcessExpert.Templatization;
    using Context;

    /// <summary>
    /// Represents a result item for the search.
    /// </summary>
    public class SearchGraphObjectViewModel : SearchItemViewModel
    {
        #region Fields 

        /// <summary>
        /// The fullIdentifier.
        /// </summary>
        private readonly string fullIdentifier;

        /// <summary>
        /// The short name.
        /// </summary>
        private readonly string identifier;

        #endregion Fields 

        #region Properties

        /// <summary>
        /// Gets the short name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public override string Identifier
        {
            get { return this.identifier; }
        }

        /// <summary>
        /// Gets the fullIdentifier.
        /// </summary>
        /// <value>
        /// The fullIdentifier.
        /// </value>
        public override string Path
        {
            get { return this.fullIdentifier ?? string.Empty; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchGraphObjectViewModel" /> class.
        /// </summary>
        /// <param name="sender">The value represents by this viewModel.</param>
        /// <param name="context">The context.</param>
        public SearchGraphObjectViewModel(GraphObject sender, TemplatizationContext context)
            : base(sender.Model, context.ViewFrame)
        {
            this.fullIdentifier = Helper.GetFullIdentifier(this.Model, (ProcessExpert.Core.ObjectContracts.IIdentifiable)this.Model, (BaseTemplateEditorContext)this.Context);
            // For example, "A\B\C" gives the identifier "C" and keeps the full path. A plain "C"
            // has no separator, so Path becomes empty instead of repeating the name.
            var splitted = this.fullIdentifier.Split('\\');
            this.identifier = splitted.Last();
            if (splitted.Count() == 1)
            {
                this.fullIdentifier = string.Empty;
            }

            var include = sender.Model as Include;
            // For an include, the design comes from its target, so the result looks like the
            // included template.
            this.GraphicDesign = context.GetGraphicDesign(include != null ? include.Target : sender.Model);
        }

        #endregion Constructors
    }
}
