/*
 * Code-behind for a modal dialog whose close handler closes the window that hosts it.
 */
namespace JaldeMex.ProcessExpert.Vjc.Client.Source.Views
{
    using System.Windows;
    using Controls;

    /// <summary>
    /// Interaction logic for PageTemplateConflictDialogView.xaml
    /// </summary>
    public partial class PageTemplateConflictDialogView : BaseModalDialog
    {
        public PageTemplateConflictDialogView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing when Parent is null or is not a Window.
        /// </summary>
        private void WindowClose(object sender, RoutedEventArgs e)
        {
            Window window = Parent as Window;
            window?.Close();
        }
    }
}
