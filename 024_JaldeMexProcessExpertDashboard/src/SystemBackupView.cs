namespace JaldeMex.ProcessExpert.Dashboard
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for SystemBackupView.xaml
    /// </summary>
    public partial class SystemBackupView
    {
        public SystemBackupView()
        {
            this.InitializeComponent();
            SystemBackupViewModel systemBackupViewModel = SystemBackupViewModel.Instance;
            // Without any systems, the view shows a message and closes its parent window. Parent
            // is only a Window if the view is already hosted directly in one.
            if (systemBackupViewModel.PeSystems == null || systemBackupViewModel.PeSystems.Count == 0)
            {
                MessageBox.Show("No system has been created yet.", "System Backup Scheduler");
                Window parentWindow = this.Parent as Window;
                if (parentWindow != null)
                {
                    parentWindow.Close();
                }

                return;
            }

            // Every view shares the singleton view model.
            this.DataContext = SystemBackupViewModel.Instance;
        }
    }
}
