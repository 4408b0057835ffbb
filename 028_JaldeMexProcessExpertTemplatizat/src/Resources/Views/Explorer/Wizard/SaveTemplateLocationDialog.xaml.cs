/*
 * Modal dialog for choosing where to save a template. It reports a result when Invoked is called,
 * or closes through WindowCancel keeping Cancel as the default. It shows an info part while
 * IsLoading is true, and scrolls each newly selected list item into view.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.Controls;
using Telerik.Windows.Controls;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views.Explorer.Wizard
{
    /// <summary>
    /// Interaction logic for SaveTemplateLocationDialog.xaml
    /// </summary>
    public partial class SaveTemplateLocationDialog : BaseModalDialog, IModalDialogFeedback
    {
        /// <summary>
        /// Defaults to true. The change callback runs only when the value changes, so PartInfo is
        /// first toggled when IsLoading becomes false.
        /// </summary>
        public static readonly DependencyProperty IsLoadingProperty =
            DependencyProperty.Register("IsLoading", typeof(bool), typeof(SaveTemplateLocationDialog), new FrameworkPropertyMetadata(true, IsLoadingChange));

        public bool IsLoading
        {
            get { return (bool)GetValue(IsLoadingProperty); }
            set { SetValue(IsLoadingProperty, value); }
        }

        private static void IsLoadingChange(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var saveDialog = (SaveTemplateLocationDialog)d;
            var state = (bool)e.NewValue;
            saveDialog.PartInfo.Visibility = state ? Visibility.Visible : Visibility.Collapsed;
        }

        public override MessageBoxResult Result
        {
            get { return saveLocationDialogResult; }
        }

        public void Invoked(MessageBoxResult result)
        {
            saveLocationDialogResult = result;
            OnDialogClosed();
        }

        /// <summary>
        /// Stays Cancel until Invoked stores another value, so WindowCancel reports Cancel.
        /// </summary>
        private MessageBoxResult saveLocationDialogResult = MessageBoxResult.Cancel;

        public SaveTemplateLocationDialog()
        {
            InitializeComponent();
            PartList.SelectionChanged += SelectionChanged;
            CancelButton.Focus();
            SaveButton.IsEnabled = false;
        }

        private void SelectionChanged (object sender, SelectionChangeEventArgs e)
        {
            // Only the first added item is scrolled into view. A pure deselection, with an empty
            // AddedItems, is ignored.
            if (e.AddedItems.Any())
                PartList.ScrollIntoViewAsync(e.AddedItems[0], null);
        }

        private void WindowCancel(object sender, RoutedEventArgs e)
        {
            OnDialogClosed();
        }
    }
}
