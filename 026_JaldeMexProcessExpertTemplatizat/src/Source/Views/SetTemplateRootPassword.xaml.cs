using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.Templatization.ViewModels;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace JaldeMex.ProcessExpert.Templatization.Source.Views
{
    /// <summary>
    /// Interaction logic for SetTemplateRootPassword.xaml
    /// </summary>
    public partial class SetTemplateRootPassword : UserControl
    {
        /// <summary>
        /// Taken from DataContext on Loaded; null before that, so ButtonOk_Click does nothing if it
        /// is clicked earlier.
        /// </summary>
        SetPasswordViewModel viewModel = null;
        /// <summary>
        /// Stays false until a valid password is accepted, so the user cannot dismiss the host
        /// window without one.
        /// </summary>
        bool canClose;

        public SetTemplateRootPassword()
        {
            InitializeComponent();
            this.Loaded += OnWindowLoaded;
            canClose = false;
        }

        /// <summary>
        /// Called at loading of UI to attach handlers and intialise ViewModel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnWindowLoaded(object sender, RoutedEventArgs e)
        {
            // Assumes the control is hosted in a Window by the time Loaded fires; GetWindow
            // returning null would throw here.
            Window.GetWindow(this).Closing += OnWindowClosing;
            viewModel = (SetPasswordViewModel)this.DataContext;
            // Starts verified so that no error state shows before the first attempt.
            viewModel.IsVerified = true;
        }

        /// <summary>
        /// Called at closure of UI to prevent closing unless closing is allowed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnWindowClosing(object sender, CancelEventArgs e)
        {
            // Blocks every close, including the window's own close button, until CloseWindow sets
            // canClose.
            e.Cancel = !canClose;
        }

        /// <summary>
        /// Called when OK button is pressed. It verifies whether root is accessible otherwise gives error.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonOk_Click(object sender, RoutedEventArgs e)
        {
            if (viewModel != null)
            {
                // Only a password accepted by OfflinePasswordHelper is stored in the view model;
                // otherwise IsVerified turns false and the window stays open.
                if ((OfflinePasswordHelper.IsPasswordValid(passwordControlPasswordBox.Password)))
                {
                    viewModel.ApplicationPassword = passwordControlPasswordBox.Password;
                    viewModel.IsVerified = true;
                    CloseWindow();
                }
                else
                {
                    viewModel.IsVerified = false;
                }
            }
        }

        /// <summary>
        /// Closes a window
        /// </summary>
        private void CloseWindow()
        {
            Window window = Window.GetWindow(this);
            if (window != null)
            {
                // canClose must be set before Close, because Closing is raised synchronously and
                // would otherwise cancel it.
                canClose = true;
                window.Close();
            }
        }
    }
}
