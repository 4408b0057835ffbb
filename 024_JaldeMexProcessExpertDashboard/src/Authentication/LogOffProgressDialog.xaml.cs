namespace JaldeMex.ProcessExpert.Dashboard.Authentication
{
    using System.Windows;

    /// <summary>
    /// Shown, modal, while the console's user is logged off; its owner closes it when done.
    /// </summary>
    public partial class LogOffProgressDialog : Window
    {
        public LogOffProgressDialog()
        {
            InitializeComponent();
        }
    }
}
