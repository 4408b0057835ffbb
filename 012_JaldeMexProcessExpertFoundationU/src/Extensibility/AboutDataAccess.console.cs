namespace JaldeMex.ProcessExpert.FoundationUtils.Source.Extensibility.AboutDataAccess
{
    using System;

    public partial class BackupScheduleWrapper
    {
        /// <summary>
        /// The week days of DayOfWeek, a comma-separated list of day names ("Monday,Friday").
        /// </summary>
        public string[] WeekDays => (DayOfWeek ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
    }
}
