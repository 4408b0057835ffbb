/*
 * Event template block that registers six internal variables: a Boolean Disabled switch, plus
 * Name, Time, Period, Trig and Comment as strings.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    /// <summary>
    /// Derives directly from VjcConstituent rather than from Alarm, so only the variables created
    /// below are added at this level.
    /// </summary>
    [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class Event : VjcConstituent
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Event"/> class.
        /// </summary>
        public Event()
        {
            this.CreateVariable(DirectionType.Internal, CanonicalType.Boolean, "Disabled", "Disables of the Report generation");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Name", "Report Name");
            // Time, Period, Trig and Comment use the overload without a description argument,
            // unlike Disabled and Name above.
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Time");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Period");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Trig");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Comment");
        }

        #endregion constructors
    }
}
