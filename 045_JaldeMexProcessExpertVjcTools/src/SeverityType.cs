using System;
using System.Linq;

namespace JaldeMex.ProcessExpert.Vjc.Tools
{
    /// <summary>
    /// Defines the severity or importance of an event.
    /// </summary>
    [Serializable]
    public enum SeverityType
    {
        /// <summary>
        /// Serious error that cannot be recovered from.
        /// </summary>
        Error,

        /// <summary>
        /// Warning about an event that should ideally not have occurred.
        /// </summary>
        Warning,

        /// <summary>
        /// Operational informations
        /// </summary>
        Information
    }
}
