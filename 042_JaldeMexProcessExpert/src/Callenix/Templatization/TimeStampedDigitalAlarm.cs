/*
 * Time-stamped variant of the Digital alarm block that adds nothing of its own; the base
 * constructor creates all of Digital's variables.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data.Attribute;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    /// <summary>
    /// Its constructor is internal, so only code in this assembly can create instances.
    /// </summary>
    [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class TimeStampedDigitalAlarm : Digital
    {
        #region constructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="TimeStampedDigitalAlarm"/> class.
        /// </summary>
        internal TimeStampedDigitalAlarm()
            : base()
        {
        }

        #endregion constructors
    }
}
