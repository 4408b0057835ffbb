/*
 * Variable disk tag template block with a constant Type string and underscores allowed. Its
 * constructor registers twenty-two internal variables: a Boolean Disabled switch, then twenty-one
 * strings covering address, raw and engineering scaling, format, deadband, comment, eight custom
 * slots, historization and item name. Data.GetSupportedTypes lists it among the Vjc-specific block
 * types.
 */
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    /// <summary>
    /// Uses the same global persistence and data contract namespace as the other Vjc templatization
    /// types.
    /// </summary>
    [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class VariableDisk : VjcConstituent
    {
        #region properties

        /// <summary>
        ///   Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public override string Type
        {
            // The getter always returns the same literal, so every instance reports the type
            // Variable Disk Tag, whatever was assigned.
            get { return "Variable Disk Tag"; }
            // Assigned values are passed to Helper.Drain and never stored, so setting Type does
            // not change what the getter returns.
            set { Helper.Drain(value); }
        }

        /// <summary>
        ///   Overrid to make sure tags like LS_VALVE_RKINT1 are used.
        /// </summary>
        /// <value>
        /// A value indicating whether the underscore is allowed (defaults to <see langword="true"/>).
        /// </value>
        public override bool IsUnderscoreAllowed
        {
            // Returning true allows underscores in names, as in the LS_VALVE_RKINT1 example above;
            // LocalVariable and GenieElement override this property the same way.
            get
            {
                return true;
            }
        }

        #endregion properties

        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VariableDisk"/> class.
        /// </summary>
        public VariableDisk()
        {
            // Disabled is the only Boolean field; all the others are strings, so scale limits and
            // the deadband are held as text.
            this.CreateVariable(DirectionType.Internal, CanonicalType.Boolean, "Disabled", "Disables of the Variable Tag generation");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Name");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Addr", "Address");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Type", "Data Type");
            // LocalVariable keeps a single ZeroScale and FullScale pair, but this block holds
            // separate raw and engineering ranges in RawZero, RawFull, EngZero and EngFull.
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "RawZero", "Raw Zero Scale");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "RawFull", "Raw Full Scale");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "EngZero", "Eng Zero Scale");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "EngFull", "Eng Full Scale");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "EngUnits", "Eng Units");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Format", "Format");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Deadband", "Deadband");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Comment", "Comment");
            // Custom1 to Custom8, Historize and ItemName match the fields at the end of the
            // Digital alarm block.
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom1", "CUSTOM1");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom2", "CUSTOM2");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom3", "CUSTOM3");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom4", "CUSTOM4");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom5", "CUSTOM5");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom6", "CUSTOM6");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom7", "CUSTOM7");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom8", "CUSTOM8");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Historize", "Historize");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "ItemName", "Item Name");
        }

        #endregion constructors
    }
}
