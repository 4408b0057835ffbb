using JaldeMex.ProcessExpert.Controls;
using System.Diagnostics.CodeAnalysis;
using System.Windows;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Views
{
    /// <summary>
    /// Interaction logic for TemplateBrowser.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type TemplateBrowser.")]
    public sealed partial class TemplateBrowser
    {
        /// <summary>
        /// Starts as OK and only the close, escape and cancel paths set it to Cancel, so any other
        /// close reports OK.
        /// </summary>
        private MessageBoxResult result = MessageBoxResult.OK;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateBrowser"/> class.
        /// </summary>
        public TemplateBrowser()
        {
            this.InitializeComponent();
            // Focus starts on Cancel so pressing Enter at once dismisses rather than confirms.
            this.Cancel.Focus();
        }

        /// <summary>
        /// The result of the dialog.
        /// </summary>
        public override MessageBoxResult Result
        {
            get
            {
                return this.result;
            }
        }

        /// <summary>
        /// Handler for close button click
        /// </summary>
        /// <param name="sender">Event Sender</param>
        /// <param name="e">Event Arguments</param>
        protected override void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            this.WindowClose(sender, e);
        }

        /// <summary>
        /// The escape key pressed
        /// </summary>
        public override void CloseOnEscapePressed()
        {
            // Set before the base call so the result is already Cancel when the base closes the
            // dialog.
            this.result = MessageBoxResult.Cancel;

            base.CloseOnEscapePressed();
        }

        /// <summary>
        /// Closing event
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">Event Arguments</param>
        private void WindowClose(object sender, RoutedEventArgs e)
        {
            this.result = MessageBoxResult.Cancel;
            this.OnDialogClosed();
        }
        
        /// <summary>
        /// Widens both description columns by the window's growth beyond 600. At width 800 the grid
        /// column becomes 520 and the tree column 450.
        /// </summary>
        private void TemplateBrowserOnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Skips only when the window is at most 600 wide and the grid column is still at its
            // 320 base. Once the column has grown, shrinking back below 600 still runs and can set
            // widths under the base.
            if (this.ActualWidth <= 600 && this.GridViewDescriptionColumn.ActualWidth <= 320)
            {
                return;
            }

            this.GridViewDescriptionColumn.Width = 320 + (this.ActualWidth - 600);
            this.TreeViewDescriptionColumn.Width = 250 + (this.ActualWidth - 600);
        }
    }
}
