using System.Windows;
using System.Windows.Controls;
using ViewModel = JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources
{
    /// <summary>
    /// Template that can switch its display mode between Grid and Wrap
    /// </summary>
    public class SwitchModeSelector : DataTemplateSelector
    {
        /// <summary>
        /// Wrap mode Template
        /// </summary>
        public DataTemplate TemplatizerWrapDataTemplate { get; set; }

        /// <summary>
        /// Grid Mode Template
        /// </summary>
        public DataTemplate TemplatizerGridDataTemplate { get; set; }

        /// <summary>
        /// Templatizer
        /// </summary>
        /// <param name="item">Item</param>
        /// <param name="container">Container</param>
        /// <returns>Data Template</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var templatizer = item as ViewModel.TemplatizerViewModel;
            // Items that are not templatizer view models get no template, so WPF falls back to its
            // default presentation.
            if (templatizer == null) return null;
            // The mode is read once at selection; a change of IsInWrapMode only shows after WPF
            // selects the template again.
            var isInWrapMode = templatizer.IsInWrapMode;
            if (!isInWrapMode)
            {
                return this.TemplatizerGridDataTemplate;
            }
            else
            {
                return this.TemplatizerWrapDataTemplate;
            }
        }
    }
}
