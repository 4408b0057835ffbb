using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization
{
    /// <summary>
    /// Template block for a local variable tag, holding only the fields listed in the constructor.
    /// It is persisted globally and serialized under the Vjc templatization namespace.
    /// </summary>
    [JaldeMex.ProcessExpert.Data.Attribute.Persistible(Global = true)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization")]
    public class LocalVariable : VjcConstituent
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LocalVariable"/> class.
        /// </summary>
        public LocalVariable()
        {
            // Each call adds one internal parameter to the block. Where a second string is passed
            // it serves as the display label. "Disabled" comes first so a template can switch off
            // generation of this tag.
            this.CreateVariable(DirectionType.Internal, CanonicalType.Boolean, "Disabled", "Disables of the Variable Tag generation");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Name");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Type", "Data Type");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "ArraySize", "Array Size");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "ZeroScale", "Zero Scale");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "FullScale", "Full Scale");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "EngUnits", "Eng Units");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Format", "Format");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Comment", "Comment");
        }

        #endregion constructors

        #region properties

        /// <summary>
        ///   Overrid to make sure tags like LS_VALVE_RKINT1 are used.
        /// </summary>
        /// <value>
        /// A value indicating whether the underscore is allowed (defaults to <see langword="true"/>).
        /// </value>
        public override bool IsUnderscoreAllowed
        {
            // Always true, so generated tag names may keep underscores, as in LS_VALVE_RKINT1.
            get
            {
                return true;
            }
        }

        #endregion properties
    }
}
