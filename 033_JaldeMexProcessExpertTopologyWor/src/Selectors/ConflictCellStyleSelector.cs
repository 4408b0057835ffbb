namespace JaldeMex.ProcessExpert.TopologyWorkArea.Selectors
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer;
    using JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog;
    using Telerik.Windows.Controls.GridView;

    /// <summary>
    /// Represents the set of methods used by the RadGridView's PropertyGridDataContext to apply a custom Style for the overriden property grid rows.
    /// </summary>
    public class ConflictCellStyleSelector : StyleSelector
    {
        /// <summary>
        /// Gets or sets the folder style.
        /// </summary>
        /// <value>The folder style.</value>
        public Style FolderStyle { get; set; }

        /// <summary>
        /// Gets or sets the rename style.
        /// </summary>
        /// <value>The rename style.</value>
        public Style RenameStyle { get; set; }

        /// <summary>
        /// Gets or sets the skip style.
        /// </summary>
        /// <value>The skip style.</value>
        public Style SkipStyle { get; set; }

        /// <summary>
        /// Gets or sets the override style.
        /// </summary>
        /// <value>The override style.</value>
        public Style OverrideStyle { get; set; }

        /// <summary>
        /// When overridden in a derived class, returns a <see cref="T:System.Windows.Style" /> based on custom logic.
        /// </summary>
        /// <param name="item">The content.</param>
        /// <param name="container">The element to which the style will be applied.</param>
        /// <returns>
        /// Returns an instance of the <see cref="T:System.Windows.Style" /> class or null.
        /// </returns>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            // FolderStyle is the default: for non-cells, non-catalog items, existing items, a
            // header without a StackPanel, or an unmatched conflict.
            var gridViewCell = container as GridViewCell;
            var catalogVm = item as CatalogEquipmentViewModel;
            var returnValue = this.FolderStyle;

            if (gridViewCell != null && catalogVm != null && catalogVm.Status != CatalogItemStatus.Exists)
            {
                var stackPanel = gridViewCell.Column.Header as StackPanel;
                if (stackPanel == null)
                {
                    returnValue = this.FolderStyle;
                }
                else
                {
                    // The column's conflict kind is read from the Tag of the first TextBlock in
                    // the header; that Tag must hold a CatalogItemConflict, or the cast throws.
                    var conflictDisplayNameControl = stackPanel.Children.OfType<TextBlock>().FirstOrDefault();
                    if (conflictDisplayNameControl != null)
                    {
                        switch ((CatalogItemConflict)conflictDisplayNameControl.Tag)
                        {
                            case CatalogItemConflict.Skip:
                                // Items with template conflicts always keep FolderStyle, whatever
                                // the column.
                                returnValue = catalogVm.HasTemplateConflicts ? this.FolderStyle : this.SkipStyle;
                                break;
                            case CatalogItemConflict.Override:
                                // Type items also keep FolderStyle in the Override column.
                                returnValue = catalogVm.HasTemplateConflicts || catalogVm.Status == CatalogItemStatus.Type ? this.FolderStyle : this.OverrideStyle;
                                break;
                            case CatalogItemConflict.Rename:
                                returnValue = catalogVm.HasTemplateConflicts ? this.FolderStyle : this.RenameStyle;
                                break;
                        }
                    }
                }
            }

            return returnValue;
        }
    }
}
