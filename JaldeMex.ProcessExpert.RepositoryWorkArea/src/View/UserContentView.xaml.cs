using System.Windows;
using JaldeMex.ProcessExpert.Controls;

namespace JaldeMex.ProcessExpert.RepositoryWorkArea.View
{
    /// <summary>
    /// The dialog in which the user picks a content of the repository: its path, OK or Cancel.
    /// </summary>
    public partial class UserContentView : BaseModalDialog
    {
        public UserContentView()
        {
            InitializeComponent();
            Result = MessageBoxResult.Cancel;
        }

        /// <summary>Gets or sets the path of the content the dialog shows and the user picked.</summary>
        public string SelectedPath
        {
            get { return PathBox.Text; }
            set { PathBox.Text = value; }
        }

        private void WindowOk(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.OK;
            Close();
        }

        private void WindowCancel(object sender, RoutedEventArgs e)
        {
            Result = MessageBoxResult.Cancel;
            Close();
        }
    }
}
