namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System.Linq;

    /// <summary>
    /// Folder View Model of a hierarchical structure
    /// </summary>
    public class PurgeFolderViewModel : CatalogFolderViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PurgeFolderViewModel"/> class.
        /// </summary>
        /// <param name="export">The export.</param>
        public PurgeFolderViewModel(CatalogViewModel export)
            : base(export)
        {
        }

        /// <summary>
        /// Updates the children state.
        /// </summary>
        /// <param name="value">The value.</param>
        protected override bool? UpdateInnerHierarchy(bool? value)
        {
            // An empty folder has no children to decide its state, so the requested value is
            // passed through as it is.
            if (this.Items.Count == 0)
            {
                return value;
            }

            // IsChecking is held true while the children are changed one by one.
            this.IsChecking = true;
            // Disabled children are skipped, so a template that cannot be purged keeps its state
            // even when the whole folder is checked.
            foreach (var item in this.Items.Where(i => i.IsEnabled))
            {
                if (item is PurgeReferenceViewModel)
                {
                    // Reference items go through their IsChecked setter so the owning template
                    // updates. A null value counts as unchecked.
                    item.IsChecked = value.HasValue && (bool)value;
                    continue;
                }

                item.CheckByUser(value.HasValue && (bool)value);
            }

            this.IsChecking = false;
            // The folder state is recomputed from all children, disabled ones included. The result
            // is true when all are checked, false when none are, and null (indeterminate) when
            // they are mixed.
            if (this.Items.All(c => c.GetCheckValue() == true))
            {
                return true;
            }

            if (this.Items.All(c => c.GetCheckValue() == false))
            {
                return false;
            }

            return null;
        }

        /// <summary>
        /// Updates the optional state.
        /// </summary>
        public override void UpdateOptionalState()
        {
        }
    }
}
