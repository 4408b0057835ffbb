using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Systems
{
    /// <summary>
    /// BackupSchedule
    /// Class object containing the information regarding the system backup schedule.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems")]
    [Persistible( Global = true )]
    public partial class BackupSchedule:Data.Entity
    {
        #region Constants
        /// <summary>
        /// Minutes added to the current time when a failed backup is rescheduled.
        /// </summary>
        private const int RetryTime = 10;
        #endregion

        #region Declrations 
        /// <summary>
        /// Backing field for SystemKey
        /// </summary>
        [Persistent]
        private long systemKey;

        /// <summary>
        /// Backing field for Description
        /// </summary>
        [Persistent]
        private string description;

        /// <summary>
        /// Backing field for MonthlyBackupDay
        /// </summary>
        [Persistent]
        private int monthlyBackupDay;

        /// <summary>
        /// Backing field for BackupTime
        /// </summary>
        [Persistent]
        private Int64 backupTime;

        /// <summary>
        /// Backing field for DayOfWeek
        /// </summary>
        [Persistent]
        private string dayOfWeek;

        /// <summary>
        /// Backing field for IsBackupEnabled
        /// </summary>
        [Persistent]
        private bool isBackupEnabled;


        /// <summary>
        /// Backing field for BackupPath
        /// </summary>
        [Persistent]
        private string backupPath;


        /// <summary>
        /// Backing field for Frequency
        /// </summary>
        [Persistent]
        private string frequency;

        /// <summary>
        /// Backing field for LastBackup
        /// </summary>
        [Persistent]
        private DateTime lastBackup;


        /// <summary>
        /// Backing field for NextBackupRunSchedule
        /// </summary>
        [Persistent]
        private DateTime nextBackupRunSchedule;
        #endregion

        #region Public Property

        /// <summary>
        /// System Key.
        /// </summary>
        [DataMember]
        [Persistent]
        public long SystemKey
        {
            get { return this.systemKey; }
            set
            {
                if (this.systemKey != value)
                {
                    long oldValue = this.systemKey;
                    this.systemKey = value;
                    this.OnModified("SystemKey", value, oldValue);
                }
            }
        }
      

        /// <summary>
        /// Description of the backup schedule.
        /// </summary>
        [DataMember]
        [Persistent]
        public string Description
        {
            get { return this.description; }
            set
            {
                if (this.description != value)
                {
                    string oldValue = this.description;
                    this.description = value;
                    this.OnModified("Description", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Monthly Backup Day of the Month.
        /// </summary>
        [DataMember]
        [Persistent]
        public int MonthlyBackupDay
        {
            get { return this.monthlyBackupDay; }
            set
            {
                if (this.monthlyBackupDay != value)
                {
                    int oldValue = this.monthlyBackupDay;
                    this.monthlyBackupDay = value;
                    this.OnModified("MonthlyBackupDay", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Time of the Day When the Backup needs to be performed.
        /// </summary>
        [Persistent]
        [DataMember]
        public long BackupTime
        {
            get { return this.backupTime; }
            set
            {
                if (this.backupTime != value)
                {
                    Int64 oldValue = this.backupTime;
                    this.backupTime = value;
                    this.OnModified("BackupTime", value, oldValue);
                }
            }
        }

        /// <summary>
        /// CSV Value containing the day of the week that the Backup to be executed.
        /// Valid for Weekly backup only.
        /// </summary>
        [Persistent]
        [DataMember]
        public string DayOfWeek
        {
            get { return this.dayOfWeek; }
            set
            {
                if (this.dayOfWeek != value)
                {
                    string oldValue = this.dayOfWeek;
                    this.dayOfWeek = value;
                    this.OnModified("DayOfWeek", value, oldValue);
                }
            }
        }

        /// <summary>
        /// True when the Back up Enabled, Otherwise False.
        /// </summary>
        [Persistent]
        [DataMember]
        public bool IsBackupEnabled
        {
            get { return this.isBackupEnabled; }
            set
            {
                if (this.isBackupEnabled != value)
                {
                    bool oldValue = this.isBackupEnabled;
                    this.isBackupEnabled = value;
                    this.OnModified("IsBackupEnabled", value, oldValue);
                }
            }
        }

        /// <summary>
        ///  Path in the local machine where the Backup to be saved.
        /// </summary>
        [Persistent]
        [DataMember]
        public string BackupPath
        {
            get { return this.backupPath; }
            set
            {
                if (this.backupPath != value)
                {
                    string oldValue = this.backupPath;
                    this.backupPath = value;
                    this.OnModified("BackupPath", value, oldValue);
                }
            }
        }

        /// <summary>
        ///  Frequency of backup.
        ///  Possible values (Daily, Weekly, Monthly)
        /// </summary>
        [Persistent]
        [DataMember]
        public string Frequency
        {
            get { return this.frequency; }
            set
            {
                if (this.frequency != value)
                {
                    string oldValue = this.frequency;
                    this.frequency = value;
                    this.OnModified("Frequency", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Last Backup Performed.
        /// </summary>
        [Persistent]
        [DataMember]
        public DateTime LastBackup
        {
            get { return this.lastBackup; }
            set
            {
                if (this.lastBackup != value)
                {
                    DateTime oldValue = this.lastBackup;
                    this.lastBackup = value;
                    this.OnModified("LastBackup", value, oldValue);
                }
            }
        }

        /// <summary>
        /// Next Backup Run Schedule.
        /// </summary>
        [Persistent]
        [DataMember]
        public DateTime NextBackupRunSchedule
        {
            get { return this.nextBackupRunSchedule; }
            set
            {
                if (this.nextBackupRunSchedule != value)
                {
                    DateTime oldValue = this.nextBackupRunSchedule;
                    this.nextBackupRunSchedule = value;
                    this.OnModified("NextBackupRunSchedule", value, oldValue);
                }
            }
        }

        /// <summary>
        /// List of weekdays conained in the weekly
        /// </summary>
        public List<string> WeekDays
        {
            get
            {
                if (!string.IsNullOrEmpty(this.DayOfWeek))
                {
                    // Names are split on commas with no trimming, so "Monday, Tuesday" yields "
                    // Tuesday", which the later Enum.Parse cannot read.
                    return this.DayOfWeek.Split(',').ToList();
                }
                // Returns null rather than an empty list, so the weekly schedule code throws when
                // no days are set.
                return null;
            }
        }

        /// <summary>
        /// System Name Of the System.
        /// </summary>
        public string SystemName { get; set; }

        #endregion

        #region  Objects

        /// <summary>
        /// SystemKey is set through its property, so a non-zero key raises OnModified during
        /// construction.
        /// </summary>
        public BackupSchedule(long systemKey)
        {
            this.SystemKey = systemKey;
        }

        /// <summary>
        /// List of All Active Backups.
        /// </summary>
        public static IEnumerable<BackupSchedule> AllActiveBackups
        {
            get
            {
                return SvcExecutionContext.Current.DataProvider.All<BackupSchedule>();
            }
        }

        #endregion

        /// <summary>
        /// Updates the Next Backup run schedule
        /// </summary>
        /// <param name="retry">True if the last backup Failed</param>
        /// <param name="updatedbyUser">True when the schedule updated by the user</param>
        public void UpdateNextBackupRunSchedule(bool retry, bool updatedbyUser)
        {
            //When the schedule updated by the user.
            // Set the next backup schedule based on the user inputs.
            if (updatedbyUser)
            {
                // A user edit may schedule the run for today if the time has not passed yet; the
                // retry path always moves to a later day.
                this.NextBackupRunSchedule = this.GetNextBackupTime();
                return;
            }
            // Set to the next retry schedule.
            this.NextBackupRunSchedule = this.GetNextBackupTime(retry);
        }
        
        #region Private Method
        /// <summary>
        /// Calculates the Next Backup Time for the system Backup.
        /// </summary>
        /// <param name="retry"> True when Last Backup Failed, Othewise false</param>
        /// <returns>DateTime containing the next schedule backup</returns>
        private DateTime GetNextBackupTime(bool retry)
        {
            // Set to the Retry Time which is 10 minutes from now.
            if (retry)
            {
                // A retry ignores frequency and runs RetryTime minutes from now, for example 14:05
                // becomes 14:15.
                return DateTime.Now.AddMinutes(RetryTime);
            }
            if (this.Frequency == "Daily")
            {
                // BackupTime holds ticks of a time of day; only hours and minutes are used and
                // seconds are set to zero.
                var timeInterval = TimeSpan.FromTicks(this.BackupTime);
                // Backup Schedule for the nextDay.
                var currentDate = (DateTime.Now.AddDays(1)).Date;
                //Backup Time of the day.
                return new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, timeInterval.Hours, timeInterval.Minutes, 0);
            }
            if (this.Frequency == "Weekly")
            {
                // Each entry must match a DayOfWeek name exactly, such as "Monday", or Enum.Parse
                // throws.
                List<DayOfWeek> weeklyDays = this.WeekDays.ConvertAll(x => (System.DayOfWeek)Enum.Parse(typeof(DayOfWeek), x));
                var timeInterval = TimeSpan.FromTicks(this.BackupTime);
                DateTime nextbackupDate = GetClosestRunDate(weeklyDays);
                var actualBackupDate = nextbackupDate.Date;

                // GetClosestRunDate gives today when today is listed, so a time already passed
                // moves the run on to the next listed weekday.
                if (actualBackupDate == DateTime.Now.Date)
                {
                    if (DateTime.Now.TimeOfDay > timeInterval)
                    {
                        // next weekday closest.
                        //Backup Schedule for the nextDay.
                        var currentDate = Enumerable.Range(1, 7).Select(d => DateTime.Now.Date.AddDays(d)).First(d => weeklyDays.Contains(d.DayOfWeek));
                        //Backup Time of the day.
                        return new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, timeInterval.Hours, timeInterval.Minutes, 0);
                    }

                }
                //Backup Time on the day
                return new DateTime(actualBackupDate.Year, actualBackupDate.Month, actualBackupDate.Day, timeInterval.Hours, timeInterval.Minutes, 0);
            }
            if (this.Frequency == "Monthly")
            {
                var backupDay = this.MonthlyBackupDay;
                // This holds the year of the next month, despite its name: December rolls over to
                // January of the following year.
                var currentMonth = DateTime.Now.Month == 12 ? DateTime.Now.Year + 1 : DateTime.Now.Year;
                var currentMonthNumber = DateTime.Now.Month == 12 ? 1 : DateTime.Now.Month + 1;

                int dayCount = DateTime.DaysInMonth(currentMonth, currentMonthNumber);
                // The day is clamped to the month length, so day 31 before a 30-day April becomes
                // April 30.
                if (dayCount < backupDay)
                    backupDay = dayCount;

                var timeInterval = TimeSpan.FromTicks(this.BackupTime);
                return new DateTime(currentMonth, currentMonthNumber, backupDay, timeInterval.Hours, timeInterval.Minutes, 0);
            }
            // An unrecognized frequency schedules the run for now.
            return DateTime.Now;
        }

        /// <summary>
        /// Calculates the Next Backup Time for the system Backup.
        /// </summary>
        /// <returns>DateTime containing the next schedule backup</returns>
        private DateTime GetNextBackupTime()
        {
            if (this.Frequency == "Daily")
            {
                TimeSpan timeInterval = TimeSpan.FromTicks(this.BackupTime);
                //Backup Schedule for the nextDay.
                var currentDate = DateTime.Now.TimeOfDay > timeInterval ? DateTime.Now.AddDays(1).Date : DateTime.Now.Date;
                //Backup Time of the day.
                DateTime retValue = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, timeInterval.Hours, timeInterval.Minutes, 0);
                return retValue;
            }
            if (this.Frequency == "Weekly")
            {
                //Convert to Days of the Week.
                List<DayOfWeek> weeklyDays = this.WeekDays.ConvertAll(x => (System.DayOfWeek)Enum.Parse(typeof(DayOfWeek), x));
                var timeInterval = TimeSpan.FromTicks(this.BackupTime);
                DateTime nextbackupDate = GetClosestRunDate(weeklyDays);
                var actualBackupDate = nextbackupDate.Date;

                if (actualBackupDate == DateTime.Now.Date)
                {
                    if (DateTime.Now.TimeOfDay > timeInterval)
                    {
                        // next weekday closest.
                        //Backup Schedule for the nextDay.
                        var currentDate = Enumerable.Range(1, 7).Select(d => DateTime.Now.Date.AddDays(d)).First(d => weeklyDays.Contains(d.DayOfWeek));
                        //Backup Time of the day.
                        DateTime retValue = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, timeInterval.Hours, timeInterval.Minutes, 0);
                        return retValue;
                    }

                }
                //Backup Time on the day
                DateTime retValue1 = new DateTime(actualBackupDate.Year, actualBackupDate.Month, actualBackupDate.Day, timeInterval.Hours, timeInterval.Minutes, 0);
                return retValue1;
            }
            if (this.Frequency == "Monthly")
            {
                var backupDay = this.MonthlyBackupDay;
                var timeInterval = TimeSpan.FromTicks(this.BackupTime);

                // On the backup day itself the run stays today only while the set time is still
                // ahead; otherwise it falls to the next month below.
                if (DateTime.Now.Day == backupDay && DateTime.Now.TimeOfDay < timeInterval)
                {
                    var currnetDate = (DateTime.Now).Date;
                    DateTime retValue = new DateTime(currnetDate.Year, currnetDate.Month, currnetDate.Day, timeInterval.Hours, timeInterval.Minutes, 0);
                    return retValue;
                }
                if (DateTime.Now.Day < backupDay)
                {
                    var currnetDate = (DateTime.Now).Date;
                    // The day is clamped to this month's length to keep the date valid.
                    int dayCount = DateTime.DaysInMonth(currnetDate.Year, currnetDate.Month);
                    var currentMonthNumber = 0;
                    if (dayCount < backupDay)
                    {                        
                        backupDay = dayCount;
                        // When clamping applies, the run stays in this month on its last day.
                        currentMonthNumber = currnetDate.Month;
                        DateTime retValue =  new DateTime(currnetDate.Year, currentMonthNumber, backupDay, timeInterval.Hours, timeInterval.Minutes, 0);
                        return retValue;
                    }
                    else
                    {
                        DateTime retValue = new DateTime(currnetDate.Year, currnetDate.Month, backupDay, timeInterval.Hours, timeInterval.Minutes, 0);
                        return retValue;
                    }

                }
                
                // Reached when the backup day has passed, or is today with its time gone; the run
                // moves to the next month and year.
                var currentMonth = DateTime.Now.Month == 12 ? DateTime.Now.Year + 1 : DateTime.Now.Year;
                var monthNumber = DateTime.Now.Month == 12 ? 1 : DateTime.Now.Month + 1;

                int dayCount2 = DateTime.DaysInMonth(currentMonth, monthNumber);
                // Clamped as before: day 31 in January leads to February 28 or 29.
                if (dayCount2 < backupDay)
                    backupDay = dayCount2;

                var dateTime = new DateTime(currentMonth, monthNumber, backupDay);
                var currentDate = dateTime.Date;
                DateTime retValue2 = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, timeInterval.Hours, timeInterval.Minutes, 0);
                return retValue2;
            }
            return DateTime.Now;
        }

        /// <summary>
        /// Gets the Closest Run Date.
        /// </summary>
        /// <param name="weekDays">Collection of week days that a weekly back should to occur</param>
        /// <returns></returns>
        public static DateTime GetClosestRunDate(IEnumerable<DayOfWeek> weekDays)
        {
            // Sunday is 0 and Saturday is 6, so the offsets below stay within one week.
            int now = (int)DateTime.Now.DayOfWeek;
            var days = from day in weekDays
                       from x in new[] { (int)day }
                       orderby x
                       select x;
            if (days.Contains(now))
                return DateTime.Now.Date;
            var greaterDays = days.Where(x => x > now);
            if (greaterDays.Any())
                return DateTime.Now.Date.AddDays(greaterDays.First() - now);
            var lowerDays = days.Where(x => x < now);
            if (lowerDays.Any())
                return DateTime.Now.Date.AddDays(7 - now + lowerDays.First());
            // With no days given, this returns the current time instead of midnight.
            return DateTime.Now;
        }
        #endregion
    }
}
