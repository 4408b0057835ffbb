namespace JaldeMex.ProcessExpert.Dashboard.Authentication
{
    using System.Windows;
    using JaldeMex.ProcessExpert.Dashboard.Authentication.ViewModels;

    /// <summary>
    /// Tells the user that the console is already open in this or another session.
    /// </summary>
    public partial class ErrorMessageDialog : Window
    {
        public ErrorMessageDialog()
        {
            InitializeComponent();
            var viewModel = new ErrorMessageViewModel();
            viewModel.CloseEventHandler += (s, e) => Close();
            DataContext = viewModel;
        }
    }
}
