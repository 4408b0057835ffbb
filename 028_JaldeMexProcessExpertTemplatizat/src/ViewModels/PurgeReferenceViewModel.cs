namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Reference View Model Class
    /// </summary>
    public class PurgeReferenceViewModel : CatalogReferenceViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PurgeReferenceViewModel" /> class.
        /// </summary>
        /// <param name="template">Container Template.</param>
        /// <param name="export">The export catalog.</param>
        public PurgeReferenceViewModel(
            CatalogBaseTemplateViewModel template,
            CatalogViewModel export)
            : base(template, export)
        {
        }

        /// <summary>
        /// Gets a value indicating whether this reference is checked.
        /// </summary>
        /// <value><c>true</c> if this reference is checked; otherwise, <c>false</c>.</value>
        /// <returns>returns check box actual value</returns>
        public override bool IsChecked
        {
            get
            {
                return base.IsChecked;
            }

            set
            {
                // The setter never stores a value. The check goes to the owning template, and the
                // getter reads the state back through the base class.
                this.BaseTemplate.CheckByUser(value);
                // The catalog is told after the template is updated, so it sees the new state.
                this.Export.CheckByUser();
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        /// <value><c>true</c> if this instance is enabled; otherwise, <c>false</c>.</value>
        public override bool IsEnabled
        {
            get
            {
                // A reference is enabled exactly when its template can be purged. For this
                // template, that means all of its dependencies are checked.
                return this.BaseTemplate.IsEnabled;
            }
        }
    }
}
