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
            // Without any systems, the view shows a message and closes its parent window. The
            // window is only known once the view has been loaded into it.
            if (systemBackupViewModel.PeSystems == null || systemBackupViewModel.PeSystems.Count == 0)
            {
                MessageBox.Show("No system has been created yet.", "System Backup Scheduler");
                this.Loaded += (sender, e) =>
                {
                    Window parentWindow = Window.GetWindow(this);
                    if (parentWindow != null)
                    {
                        parentWindow.Close();
                    }
                };

                return;
            }

            // Every view shares the singleton view model.
            this.DataContext = SystemBackupViewModel.Instance;
        }
    }
}
