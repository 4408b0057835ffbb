using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using Telerik.Windows.Controls.GridView;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views
{
    /// <summary>
    /// Picks the identifier cell template: the view template outside edit mode, otherwise the
    /// prefix or suffix editor chosen by the parent dialog's setting.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Namespace proposed by design team")]
    public class DuplicateTemplateIdentifierSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets  template for the view mode
        /// </summary>
        public DataTemplate ViewTemplate { get; set; }

        /// <summary>
        /// Gets or sets  template for the  edit prefix mode
        /// </summary>
        public DataTemplate EditPrefixTemplate { get; set; }

        /// <summary>
        /// Gets or sets  template for the  edit suffix mode
        /// </summary>
        public DataTemplate EditSuffixTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            DuplicateTemplateViewModel viewModel = item as DuplicateTemplateViewModel;
            // A direct cast, so using this selector outside a RadGridView cell throws
            // InvalidCastException.
            GridViewCell cell = (GridViewCell)container;
            DataTemplate dataTemplate = null;

            if (cell.IsInEditMode)
            {
                // Read only in edit mode, so a null item or a null ParentDialogViewModel throws
                // only while editing.
                dataTemplate = viewModel.ParentDialogViewModel.IsIdentifierPrefix ? this.EditPrefixTemplate : this.EditSuffixTemplate;
            }
            else
            {
                dataTemplate = this.ViewTemplate;
            }

            return dataTemplate;
        }
    }
}
