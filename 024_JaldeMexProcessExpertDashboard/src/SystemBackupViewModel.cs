/*
 * View model for a WPF dialog that edits the automatic backup schedule of each PE system. The
 * constructor fills the day, hour and minute pick lists, then LoadData fetches the PE systems and
 * their schedules from one of two sources chosen by ExecuteCodeBasedOnServiceRun. Choosing a PE
 * system looks up its schedule by key. Assigning that schedule to SelectedSystem makes
 * UpdateSelectedSystem copy its values into the bound properties, or fill defaults from the
 * current time when no schedule exists. SaveChanges validates the fields, asks for confirmation,
 * copies them into a new or existing schedule wrapper and sends it. CloseWindow clears the shared
 * Instance, so the next access builds a fresh view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Collections.ObjectModel;
using System.ComponentModel;

using JaldeMex.ProcessExpert.Utilities.MVVM;

using System.Windows;

using JaldeMex.ProcessExpert.Dashboard.Source.Layout.Sidebar;
using JaldeMex.ProcessExpert.Dashboard.Source.Interface;
using System.Windows.Input;
using System.Windows.Controls;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationUtils.Source.Extensibility.AboutDataAccess;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.Branding.Source.Branding;
using JaldeMex.ProcessExpert.Dashboard.Source.Controls;
using JaldeMex.ProcessExpert.Dashboard.DataExchangeManager;
using JaldeMex.ProcessExpert.FoundationServices;
using System.IO;
using System.Windows.Media;


namespace JaldeMex.ProcessExpert.Dashboard
{
    /// <summary>
    /// Bindable state for the backup dialog; every setter raises PropertyChanged by name, and some
    /// also raise dependent computed properties or reload the form.
    /// </summary>
    public class SystemBackupViewModel : INotifyPropertyChanged
    {
        #region Fields

        private ObservableCollection<BackupScheduleWrapper> _systems;
        /// <summary>
        /// Backing field for Instance; CloseWindow sets it back to null.
        /// </summary>
        private static SystemBackupViewModel instance;

        private ObservableCollection<PeSystemWrapper> _pesystems;
        private BackupScheduleWrapper _selectedSystem;
        private PeSystemWrapper _selectedPeSystem;
        private ObservableCollection<string> _frequencyTypes;

        private ObservableCollection<WeekDaysSource> _daysSource;
        private ObservableCollection<WeekDaysSource> _selectedDays;

        private ObservableCollection<string> _days;
        private ObservableCollection<string> _hours;
        private ObservableCollection<string> _minutes;
        private ObservableCollection<int> _seconds;

        private string _frequency;
        private string _backupDate;
        private TimeSpan? _backupTime;
        private bool _isbackupEnabled;

        private string _dayofweek;
        public Visibility _resultVisibility;
        public string _resultMessage;
        public bool _isbackupInProgress;
        public Visibility _isbackupProgessLabelVisible;
        public Visibility _lastdaymonthVisibility;
        public SolidColorBrush _resultColor;
        public string _pathlocation;

        private string _selectedTimeHour;
        private string _selectedTimeMinute;

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Instance of view model to make it static
        /// </summary>
        public static SystemBackupViewModel Instance
        {
            get
            {
                // Builds the view model on first access, or after CloseWindow has cleared it;
                // construction runs LoadData, so this getter reaches the data source.
                if (instance == null)
                {
                    instance = new SystemBackupViewModel();
                }
                return instance;
            }
        }

        #region Properties

        /// <summary>
        /// Systems Associated with Backup cofiguration
        /// </summary>
        public ObservableCollection<BackupScheduleWrapper> Systems
        {
            get
            {
                return _systems;
            }
            set
            {
                _systems = value;
                OnPropertyChanged("Systems");

            }
        }

        /// <summary>
        /// PE System list with the key and identifier of the system
        /// </summary>
        public ObservableCollection<PeSystemWrapper> PeSystems
        {
            get
            {
                return _pesystems;
            }
            set
            {
                _pesystems = value;
                OnPropertyChanged("PeSystems");
            }
        }

        /// <summary>
        /// Gets and Sets the selected system from schedule
        /// </summary>
        public BackupScheduleWrapper SelectedSystem
        {
            get
            {
                return _selectedSystem;
            }
            set
            {
                _selectedSystem = value;
                OnPropertyChanged("SelectedSystem");
                // Runs after the notification so the form fields reload from the new schedule;
                // assigning null resets them to defaults based on the current date and time.
                UpdateSelectedSystem();
            }
        }

        /// <summary>
        /// Gets and sets the selected PE system
        /// </summary>
        public PeSystemWrapper SelectedPeSystem
        {
            get
            {
                return _selectedPeSystem;
            }
            set
            {
                _selectedPeSystem = value;
                OnPropertyChanged("SelectedPeSystem");
                if (Systems != null && value != null)
                {
                    // Matches the schedule's SystemKey to the PE system's Key; yields null when
                    // the system has no schedule yet, which sends UpdateSelectedSystem down its
                    // default branch.
                    var selectedSystem = Systems.FirstOrDefault(s => s.SystemKey == _selectedPeSystem.Key);
                    SelectedSystem = selectedSystem;
                }
                // Clears any earlier success or error text when the user switches systems.
                UpdateUIMessage(null, false);
            }
        }

        /// <summary>
        /// The different Frequency options
        /// </summary>
        public ObservableCollection<string> FrequencyTypes
        {
            get
            {
                return _frequencyTypes;
            }
            set
            {
                _frequencyTypes = value;
                OnPropertyChanged("FrequencyTypes");
            }
        }

        // Fetches the different days available.
        public ObservableCollection<WeekDaysSource> DaysSource
        {
            get
            {
                return _daysSource;
            }
            set
            {
                _daysSource = value;
                OnPropertyChanged("DaysSource");
            }
        }

        // Selected Week days
        public ObservableCollection<WeekDaysSource> SelectedDays
        {
            get
            {
                return _selectedDays;
            }
            set
            {
                _selectedDays = value;
                OnPropertyChanged("SelectedDays");
            }
        }

        public ObservableCollection<string> Days
        {
            get
            {
                return _days;
            }
            set
            {
                _days = value;
                OnPropertyChanged("Days");
            }
        }

        public ObservableCollection<string> Hours
        {
            get
            {
                return _hours;
            }
            set
            {
                _hours = value;
                OnPropertyChanged("Hours");
            }
        }

        public ObservableCollection<string> Minutes
        {
            get
            {
                return _minutes;
            }
            set
            {
                _minutes = value;
                OnPropertyChanged("Minutes");
            }
        }

        public ObservableCollection<int> Seconds
        {
            get
            {
                return _seconds;
            }
            set
            {
                _seconds = value;
                OnPropertyChanged("Seconds");
            }
        }

        public string Frequency
        {
            get
            {
                return _frequency;
            }
            set
            {
                _frequency = value;
                OnPropertyChanged("Frequency");
                // These three visibilities are computed from Frequency, so they must be re-raised
                // here or the weekly and monthly panels would not update.
                OnPropertyChanged("IsDayOfWeekVisible");
                OnPropertyChanged("IsBackupDateVisible");
                OnPropertyChanged("LastDayMonthVisibility");
                // A frequency change also hides any result message left from an earlier save.
                UpdateUIMessage(null, false);
            }
        }

        public string BackupDate
        {
            get
            {
                return _backupDate;
            }
            set
            {
                _backupDate = value;
                OnPropertyChanged("BackupDate");
                // LastDayMonthVisibility also reads BackupDate, so it is re-raised when the day
                // changes.
                OnPropertyChanged("LastDayMonthVisibility");
            }
        }

        public TimeSpan? BackupTime
        {
            get
            {
                return _backupTime;
            }
            set
            {
                _backupTime = value;
                OnPropertyChanged("BackupTime");
            }
        }

        public bool IsBackupEnabled
        {
            get
            {
                return _isbackupEnabled;
            }
            set
            {
                _isbackupEnabled = value;
                OnPropertyChanged("IsBackupEnabled");
            }
        }

        public string DayofWeek
        {
            get
            {
                return _dayofweek;
            }
            set
            {
                _dayofweek = value;
                OnPropertyChanged("DayofWeek");
            }
        }

        public string SelectedTimeHour
        {
            get
            {
                return _selectedTimeHour;
            }
            set
            {
                _selectedTimeHour = value;
                OnPropertyChanged("SelectedTimeHour");
            }
        }

        public string SelectedTimeMinute
        {
            get
            {
                return _selectedTimeMinute;
            }
            set
            {
                _selectedTimeMinute = value;
                OnPropertyChanged("SelectedTimeMinute");
            }
        }

        public Visibility IsDayOfWeekVisible
        {
            get
            {
                // Case-sensitive comparison against the strings placed in FrequencyTypes by the
                // constructor.
                if (Frequency == "Weekly")
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility IsBackupDateVisible
        {
            get
            {
                if (Frequency == "Monthly")
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility ResultVisibility
        {
            get
            {
                return _resultVisibility;
            }

            private set
            {
                _resultVisibility = value;
                OnPropertyChanged("ResultVisibility");
                OnPropertyChanged("ResultVisibility");

            }

        }

        public string ResultMessage
        {
            get
            {
                return _resultMessage;
            }

            set
            {
                _resultMessage = value;
                OnPropertyChanged("ResultMessage");
                // Both height properties read ResultMessage and ResultColor, so they are
                // recomputed whenever the message changes.
                OnPropertyChanged("IsErrorVisibility");
                OnPropertyChanged("IsInfoVisibility");

            }
        }

        public bool IsBackupInProgress
        {
            get
            {
                return _isbackupInProgress;

            }
            set
            {
                _isbackupInProgress = value;
                OnPropertyChanged("IsBackupInProgress");
                OnPropertyChanged("IsBackupInProgressLabelVisible");

            }
        }

        public Visibility IsBackupInProgressLabelVisible
        {
            get
            {
                if (IsBackupInProgress)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility LastDayMonthVisibility
        {
            get
            {
                // Both values are strings: BackupDate uses the two-digit form from Days, so day 31
                // arrives as "31" and shows the last-day-of-month panel only for Monthly.
                if (BackupDate == "31" && Frequency == "Monthly")
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Returns a size rather than a Visibility: 25 when a message is shown in green, otherwise
        /// 0; IsErrorVisibility does the same for red.
        /// </summary>
        public double IsInfoVisibility
        {
            get
            {
                if (ResultColor.Color == Colors.Green && ResultMessage != null)
                {
                    return 25;
                }
                return 0;

            }
        }

        public double IsErrorVisibility
        {
            get
            {
                if (ResultColor.Color == Colors.Red && ResultMessage != null)
                {
                    return 25;
                }
                return 0;
            }

        }
        public SolidColorBrush ResultColor
        {
            get
            {
                return _resultColor;
            }

            set
            {
                _resultColor = value;
                OnPropertyChanged("ResultColor");
            }

        }

        public string PathLocation
        {
            get
            {
                return _pathlocation;
            }
            set
            {
                _pathlocation = value;
                OnPropertyChanged("PathLocation");

            }
        }


        #endregion


        /// <summary>
        /// Update the controls according to selected system
        /// </summary>
        public void UpdateSelectedSystem()
        {
            // A new list is built on each call with every day unselected, so ticks from a
            // previously shown system never carry over.
            var days = GetWeekDaysSources();
            DaysSource = days;
            if (SelectedSystem == null)
            {
                // Defaults the monthly day to today in two-digit form, for example the 7th becomes
                // "07" and the 23rd stays "23", so the value matches an entry in Days.
                BackupDate = DateTime.Now.Day > 9 ? DateTime.Now.Day.ToString() : DateTime.Now.Day.ToString().PadLeft(2, '0');
                BackupTime = null;
                IsBackupEnabled = false;
                // Setting Frequency to null also collapses the weekly and monthly panels and
                // clears the result message through its setter.
                Frequency = null;
                SelectedTimeHour = (DateTime.Now.Hour > 9 ? DateTime.Now.Hour.ToString() : DateTime.Now.Hour.ToString().PadLeft(2, '0'));
                SelectedTimeMinute = (DateTime.Now.Minute > 9 ? DateTime.Now.Minute.ToString() : DateTime.Now.Minute.ToString().PadLeft(2, '0'));
                // SetPathLocation reads SelectedPeSystem, which the SelectedPeSystem setter has
                // already stored before it assigns SelectedSystem.
                PathLocation = SetPathLocation();
                DayofWeek = "";
            }
            if (SelectedSystem != null)
            {
                // Each stored day name is trimmed and matched against the DayOfWeek names in the
                // fresh list, then that entry is ticked.
                if (!String.IsNullOrEmpty(SelectedSystem.DayOfWeek))
                {
                    foreach (string day in SelectedSystem.WeekDays)
                    {

                        var d = days.FirstOrDefault(d1 => d1.Day == day.Trim());
                        d.IsSelected = true;
                    }
                }


                // Same two-digit padding as the defaults, for example 3 becomes "03"; a stored 0
                // becomes "00", which ValidateFields rejects for Monthly.
                BackupDate = SelectedSystem.MonthlyBackupDay > 9 ? SelectedSystem.MonthlyBackupDay.ToString() : SelectedSystem.MonthlyBackupDay.ToString().PadLeft(2, '0');
                // BackupTime is stored in the schedule as a tick count.
                BackupTime = new TimeSpan(SelectedSystem.BackupTime); ;
                IsBackupEnabled = SelectedSystem.IsBackupEnabled;
                Frequency = SelectedSystem.Frequency;

                // An empty stored path falls back to the default file in the user's personal
                // folder.
                if (!string.IsNullOrEmpty(SelectedSystem.BackupPath))
                {
                    PathLocation = SelectedSystem.BackupPath;
                }
                else
                {
                    PathLocation = SetPathLocation();
                }

                // Splits the stored ticks into hour and minute strings; 270,000,000,000 ticks is
                // 7:30, which gives "07" and "30".
                var timeofDay = TimeSpan.FromTicks(SelectedSystem.BackupTime);
                SelectedTimeHour = (timeofDay.Hours > 9 ? timeofDay.Hours.ToString() : timeofDay.Hours.ToString().PadLeft(2, '0'));
                SelectedTimeMinute = (timeofDay.Minutes > 9 ? timeofDay.Minutes.ToString() : timeofDay.Minutes.ToString().PadLeft(2, '0'));
            }
        }

        /// <summary>
        /// Constructs the intial values for the control on the dialog
        /// </summary>
        public SystemBackupViewModel()
        {
            // These exact strings are what IsDayOfWeekVisible, IsBackupDateVisible and
            // ValidateFields compare against.
            FrequencyTypes = new ObservableCollection<string>() { "Daily", "Weekly", "Monthly" };

            // Builds "01" to "31", "00" to "23" and "00" to "59"; single digits are zero-padded to
            // match the strings set in UpdateSelectedSystem.
            var days = Enumerable.Range(1, 31).Select(x => x < 10 ? x.ToString().PadLeft(2, '0') : x.ToString());
            var hours = Enumerable.Range(0, 24).Select(x => x < 10 ? x.ToString().PadLeft(2, '0') : x.ToString());
            var mins = Enumerable.Range(0, 60).Select(x => x < 10 ? x.ToString().PadLeft(2, '0') : x.ToString());


            Days = new ObservableCollection<string>(days);
            Hours = new ObservableCollection<string>(hours);
            Minutes = new ObservableCollection<string>(mins);
            Seconds = new ObservableCollection<int>(Enumerable.Range(0, 60).ToList());

            // Loading in the constructor means the form is fully populated before a view binds to
            // it.
            LoadData();

        }

        /// <summary>
        /// Loads the data based on the service being running or not
        /// </summary>
        private void LoadData()
        {
            AutoBackupDetails tempautoBackupDetails = null;

            // Runs exactly one of the two delegates; both write the same local, which the lines
            // below read.
            ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(
            () =>
            {
                tempautoBackupDetails = PlatformServiceHub.Instance.AboutBoxManagement.FetchAutoBackupDetails();
            },
            () =>
            {
                tempautoBackupDetails = DataExchangeHandler.GetAutoBackupDetails();
            });

            // PE systems are sorted by Identifier for display, while schedules keep the order in
            // which the source returned them.
            PeSystems = new ObservableCollection<PeSystemWrapper>(tempautoBackupDetails.PeSystems.OrderBy(s => s.Identifier));
            Systems = new ObservableCollection<BackupScheduleWrapper>(tempautoBackupDetails.BackupSchedules);
            // Selecting the first system cascades through SelectedSystem into
            // UpdateSelectedSystem; First needs at least one PE system to succeed.
            SelectedPeSystem = PeSystems.First();
        }

        /// <summary>
        /// Save the changes to the backup
        /// </summary>
        public void SaveChanges()
        {
            // Clears the previous message before validation, so only the outcome of this attempt
            // is shown.
            UpdateUIMessage(null, false);

            if (!ValidateFields())
            {
                return;
            }
            // Yes is the default button; answering No leaves every field and schedule untouched.
            if (MessageBox.Show(Resources.Messages.SaveScheduleConfirmation, "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes) == MessageBoxResult.No)
            {
                return;
            }


            try
            {
                string saveResult = null;

                bool isNew = false;
                Dictionary<string, string> keyValues = new Dictionary<string, string>();
                BackupScheduleWrapper backup;

                // With no schedule for this system the save creates one, and isNew tells the
                // receiving side to add it rather than update it.
                if (SelectedSystem == null)
                {
                    isNew = true;
                    backup = new BackupScheduleWrapper() { };
                }
                else
                {
                    backup = SelectedSystem;
                }

                // Joins the ticked day names in list order, for example Monday and Friday give
                // "Monday,Friday"; it is written whatever the frequency.
                string WeekDays = string.Join(",", DaysSource.Where(d => d.IsSelected).ToList().Select(d => d.Day));

                // Parses the two-digit day, so "05" becomes 5; a value that cannot be parsed
                // throws and is reported by the catch block.
                backup.MonthlyBackupDay = Int32.Parse(BackupDate);
                backup.Frequency = Frequency;
                backup.IsBackupEnabled = IsBackupEnabled;
                backup.BackupPath = PathLocation;
                // Hour and minute become a tick count with zero seconds, for example "07" and "30"
                // give 270,000,000,000 ticks.
                backup.BackupTime = new TimeSpan(Convert.ToInt16(SelectedTimeHour), Convert.ToInt16(SelectedTimeMinute), 0).Ticks;
                backup.DayOfWeek = WeekDays;

                // Uses the same source selection as LoadData, so reads and writes go through the
                // same path.
                ExecuteCodeBasedOnServiceRun.ExecuteOneOrAnother(
                () =>
                {
                    saveResult = PlatformServiceHub.Instance.AboutBoxManagement.UpdateBackupSchedule(backup, SelectedPeSystem, isNew);
                },

                () =>
                {
                    saveResult = DataExchangeHandler.UpdateBackupSchedule(backup, SelectedPeSystem, isNew);
                });

                // A null result means the save succeeded.
                if (saveResult == null)
                {

                    if (SelectedSystem != null)
                    {
                        // A saved schedule that is now disabled is dropped from the local Systems
                        // list.
                        if (!IsBackupEnabled)
                        {
                            Systems.Remove(SelectedSystem);
                        }
                    }
                    else
                    {
                        // The key is kept because LoadData replaces PeSystems and selects the
                        // first system; re-selecting by key then finds the newly created schedule
                        // in the reloaded list.
                        long selectedpesystemkey = SelectedPeSystem.Key;

                        LoadData();
                        SelectedPeSystem = PeSystems.FirstOrDefault(p => p.Key == selectedpesystemkey); ;
                    }

                    UpdateUIMessage(Resources.Messages.SaveScheduleSuccess, false);


                }
                else if (saveResult == "Conflict")
                {
                    // The conflict message offers only OK; on OK, local data is reloaded from the
                    // source.
                    if (System.Windows.Forms.MessageBox.Show(Resources.Messages.SaveScheduleConflict, Resources.Messages.SaveScheduleReload, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk) == System.Windows.Forms.DialogResult.OK)
                    {
                        // Reloading replaces both collections and moves the selection back to the
                        // first PE system.
                        LoadData();
                    }
                }
                else
                {
                    // Any other non-null result is shown as the ongoing-backup message with
                    // IsError set to false.
                    UpdateUIMessage(Resources.Messages.OngoingBackupError, false);
                }
            }

            catch
            {
                //SaveScheduleError
                UpdateUIMessage(Resources.Messages.SaveScheduleError, true);
            }
        }

        /// <summary>
        /// Gets the week days from the enum 
        /// </summary>
        /// <returns></returns>
        private ObservableCollection<WeekDaysSource> GetWeekDaysSources()
        {

            ObservableCollection<WeekDaysSource> daysSource = new ObservableCollection<WeekDaysSource>();

            var values = Enum.GetNames(typeof(DayOfWeek));

            // The sort key is false for every day except Sunday (0), and false orders first, so
            // the list runs Monday to Saturday, then Sunday.
            daysSource = new ObservableCollection<WeekDaysSource>(Enum.GetValues(typeof(DayOfWeek))
            .OfType<DayOfWeek>().OrderBy(day => (int)day < 1).Select(s => new WeekDaysSource() { Day = s.ToString(), IsSelected = false }).ToList());
            return daysSource;

        }

        /// <summary>
        /// Validates the required fields for the backup schedule
        /// </summary>
        /// <returns></returns>
        private bool ValidateFields()
        {
            //Allow user to update without selecting enabled Bcause he might want to update other params of save.

            if (SelectedSystem == null && IsBackupEnabled == false)
            {
                // A new schedule must be enabled before it can be saved; an existing schedule may
                // be saved disabled.
                UpdateUIMessage("Please enable schedule to save your changes.", true);
                return false;
            }

            if (String.IsNullOrEmpty(Frequency))
            {
                UpdateUIMessage("Please select frequency.", true);
                return false;
            }

            if (Frequency == "Weekly")
            {
                // Weekly needs at least one ticked day.
                bool result = DaysSource.Any(d => d.IsSelected);
                if (result == false)
                {
                    UpdateUIMessage("Please select Day of Week.", true);
                    return false;
                }

            }
            // "00" can only come from a loaded schedule whose MonthlyBackupDay is 0, because Days
            // starts at "01".
            if (Frequency == "Monthly" && BackupDate == "00")
            {
                UpdateUIMessage("Please select date.", true);
                return false;
            }

            return true;
        }

        /// <summary>
        /// INotify property handler for binding and changing the update
        /// </summary>
        /// <param name="name"></param>
        protected void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string name = null)
        {
            // Does nothing when no view is subscribed; every call in this class passes the
            // property name explicitly.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Close the current window. 
        /// </summary>
        public RelayCommand<IClosable> CloseWindowCommand
        {
            // Each get returns a new command instance wrapping the same method.
            get { return new RelayCommand<IClosable>(CloseWindow); }
        }
        public ICommand SaveCommand
        {
            get
            {
                return new RelayCommand(SaveChanges);
            }
        }

        /// <summary>
        /// Opens the dialog to select the file path for the backup file
        /// </summary>
        public ICommand SelectFilePathCommand
        {
            get
            {
                return new RelayCommand(SelectBackupFilePath);
            }
        }

        public ICommand ContextualHelpCommand
        {
            get
            {
                return new RelayCommand(ContextualHelpCommandExecute);
            }
        }
        public RelayCommand ViewLogsCommand
        {
            get
            {
                return new RelayCommand(ViewLogs);
            }
        }

        public void ViewLogs()
        {
            // Shows the logs control in a borderless, transparent window sized to its content and
            // centered; ShowDialog blocks until that window closes.
            LogsUserControl logsUserControl = new LogsUserControl();
            DialogWindow dialogwindow = new DialogWindow();
            dialogwindow.Content = logsUserControl;
            dialogwindow.AllowsTransparency = true;
            dialogwindow.WindowStyle = WindowStyle.None;
            dialogwindow.SizeToContent = SizeToContent.WidthAndHeight;
            dialogwindow.ShowInTaskbar = true;
            dialogwindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            dialogwindow.ShowDialog();
        }


        /// <summary>
        /// One selectable weekday row; Day holds a DayOfWeek enum name, the same form that
        /// SaveChanges joins and UpdateSelectedSystem matches.
        /// </summary>
        public class WeekDaysSource
        {
            public string Day { get; set; }
            public bool IsSelected { get; set; }
        }
        #region Private Methods

        private void CloseWindow(IClosable window)
        {
            // Clearing the singleton means reopening the dialog builds a new view model and
            // reloads data, rather than showing unsaved edits.
            if (window != null)
            {
                instance = null;
                window.Close();
            }
        }

        /// <summary>
        /// Gets the Save File Dialog from WPF
        /// </summary>
        private void SelectBackupFilePath()
        {
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Title = "Save As";
            // The dialog starts in the folder of the current path and offers its file name,
            // restricted to .sbf files.
            dlg.FileName = Path.GetFileName(PathLocation);
            dlg.Filter = "System Back File (*.sbf)|*.sbf";
            dlg.InitialDirectory = Path.GetDirectoryName(PathLocation);
            dlg.RestoreDirectory = true;
            bool? result = dlg.ShowDialog();
            if (result == true)
            {
                PathLocation = dlg.FileName;
            }
            else
            {
                // Cancelling resets the path to the default location rather than keeping a
                // previously chosen custom path.
                PathLocation = SetPathLocation();
            }
        }

        /// <summary>
        /// Shows the help dialog
        /// </summary>
        public void ContextualHelpCommandExecute()
        {
            // The help file depends on the installed product edition; the topic name does not.
            string sHelpFileName = BrandingResourceMapper.IsInstalledProductLite ? "LTpsg.chm" : "PEGspg.chm";
            // The guide is looked for in a "User Guides" folder next to the application's base
            // directory, one level up.
            string sHelpPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\User Guides\" + sHelpFileName));
            string sHelpTopic = "";
            sHelpTopic = "PEGspg_SchedulingSystemBackups-2A06313F.htm";
            // When the help file is absent, a plain message box is shown instead of help.
            if (File.Exists(sHelpPath))
            {
                System.Windows.Forms.Help.ShowHelp(null, sHelpPath, sHelpTopic);
            }
            else
            {
                MessageBox.Show("Help File Not Found");
            }
        }

        /// <summary>
        /// Updates the UI Message with error or success
        /// </summary>
        /// <param name="message"></param>
        /// <param name="IsError"></param>
        public void UpdateUIMessage(string message, bool IsError)
        {
            // The color is set before the message, because setting ResultMessage re-raises
            // IsErrorVisibility and IsInfoVisibility, which read ResultColor;
            // UpdateUIMessage(null, false) ends green, with no text, collapsed and both heights 0.
            ResultColor = IsError == false ? new SolidColorBrush(Colors.Green) : new SolidColorBrush(Colors.Red);
            ResultMessage = message;
            ResultVisibility = message == null ? Visibility.Collapsed : Visibility.Visible;
        }


        /// <summary>
        /// Sets the Path of the backup file
        /// </summary>
        /// <returns></returns>
        private string SetPathLocation()
        {
            // The file is named after the selected PE system's Identifier plus ".sbf", for example
            // "Line1" gives "Line1.sbf", placed in the user's personal documents folder.
            string path = string.Format(CultureInfo.InvariantCulture, "{0}{1}", SelectedPeSystem.Identifier, ".sbf");
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), path);

        }
        #endregion

    }
}
