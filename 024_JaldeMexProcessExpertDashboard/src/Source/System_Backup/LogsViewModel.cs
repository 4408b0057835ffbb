/*
 * Loads the automatic backups' log once, when the view model is constructed, ordered by EventDate
 * with the newest first. Nothing reloads it afterwards, so new entries appear only in a newly
 * created view model.
 */
namespace JaldeMex.ProcessExpert.Dashboard.Source.System_Backup
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using JaldeMex.ProcessExpert.Dashboard.Source.Interface;
    using JaldeMex.ProcessExpert.FoundationServices;
    using JaldeMex.ProcessExpert.Utilities.MVVM;

    /// <summary>
    /// The automatic backups' log, newest first, as the backup scheduler recorded it.
    /// </summary>
    public class LogsViewModel
    {
        public LogsViewModel()
        {
            Logs = new ObservableCollection<AutoBackupLog>(AutoBackupLogger.Read().OrderByDescending(l => l.EventDate));
        }

        public ObservableCollection<AutoBackupLog> Logs { get; private set; }

        /// <summary>
        /// Every read creates a new command. A null window is ignored instead of throwing.
        /// </summary>
        public RelayCommand<IClosable> CloseWindowCommand => new RelayCommand<IClosable>(window => window?.Close());
    }
}
