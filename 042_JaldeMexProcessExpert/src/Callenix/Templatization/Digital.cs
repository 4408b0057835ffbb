/*
 * Digital alarm template block whose constructor registers twenty-four internal variables on top
 * of whatever the Alarm base class provides: one Boolean switch followed by twenty-three string
 * fields. Data.GetSupportedTypes lists this type, and TimeStampedDigitalAlarm derives from it, so
 * every field added here also appears on that block.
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
    public class Digital : Alarm
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Digital"/> class.
        /// </summary>
        public Digital()
        {
            // Disabled is the only Boolean field; every later call uses CanonicalType.String,
            // including Delay and Historize, so even these are held as text.
            this.CreateVariable(DirectionType.Internal, CanonicalType.Boolean, "Disabled", "Disables of the Digital alarm generation");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Tag", "Alarm Tag");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Name", "Alarm Name");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Desc", "Alarm Desc");
            // Var_A and Var_B are two separate string fields, each created with its own
            // description.
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Var_A", "Variable A");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Var_B", "Variable B");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Category", "CATEGORY");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Area", "AREA");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Priv", "PRIV");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Help", "HELP");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Comment", "COMMENT");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Delay", "DELAY");
            // Custom1 to Custom8 use the same names and descriptions as the eight custom fields
            // created in the VariableDisk constructor.
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom1", "CUSTOM1");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom2", "CUSTOM2");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom3", "CUSTOM3");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom4", "CUSTOM4");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom5", "CUSTOM5");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom6", "CUSTOM6");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom7", "CUSTOM7");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Custom8", "CUSTOM8");
            // Paging and PagingG are two distinct fields, and only the second has the description
            // Paging Group.
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Paging", "PAGING");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "PagingG", "Paging Group");
            // Historize and ItemName close the list here, just as they close the list in
            // VariableDisk.
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "Historize", "Historize");
            this.CreateVariable(DirectionType.Internal, CanonicalType.String, "ItemName", "Item Name");
        }

        #endregion constructors
    }
}
