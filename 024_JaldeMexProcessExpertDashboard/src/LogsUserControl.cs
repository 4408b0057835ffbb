/*
 * Builds the logs view from its markup and gives each instance its own new LogsViewModel as data
 * context.
 */
namespace JaldeMex.ProcessExpert.Dashboard
{
    using JaldeMex.ProcessExpert.Dashboard.Source.System_Backup;

    /// <summary>
    /// Interaction logic for LogsUserControl.xaml
    /// </summary>
    public partial class LogsUserControl
    {
        public LogsUserControl()
        {
            this.InitializeComponent();
            this.DataContext = new LogsViewModel();
        }
    }
}
